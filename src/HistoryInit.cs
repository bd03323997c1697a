/*
 * Builds paged history lists. It clears the page container, then lays out one row prefab per entry
 * of data["data"] and starts a new page every itemPerPage rows. Each row is filled through the
 * component that its type names.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class HistoryInit : MonoBehaviour
{
	public Pagination Paginate;
	private GameObject _pageController;
    private GameObject _row;
	private int _itemPerPage;
	private Vector3 _posItem;
    private readonly Dictionary<string, Vector3> _dicPositionItem;
    private readonly Dictionary<string, float> _dicItemHeight;

	/// <summary>
	/// Per-type starting row position and row height. type must be one of these keys, or the
	/// lookups throw.
	/// </summary>
	public HistoryInit()
	{
	    _itemPerPage = 6;
	    _dicPositionItem = new Dictionary<string, Vector3>()
	    {
	        {"HistoryItemBet", new Vector3(0, 140)},
	        {"HistoryItemTopWin", new Vector3(-640, 230)}
	    };
        _dicItemHeight = new Dictionary<string, float>()
	    {
	        {"HistoryItemBet", 70},
	        {"HistoryItemTopWin", 90}
	    };
	}

	public void Init (Dictionary<string, GameObject> objParam, int itemPerPage, JObject data, string type) 
	{
	    _pageController = objParam["pageController"];
	    _row = objParam["row"];
		_itemPerPage = itemPerPage;
		Paginate.DisplayPagination(true);

		Helper.DestroyAllGameObjectChild(_pageController);
		// ListPages is static, so it is reset on every rebuild before InitPage runs.
		Pagination.ListPages = new List<GameObject>();
        
        var posPage = new Vector3(0, 0);
        var pageIdx = 0;
        // Placeholder that is replaced at the first row; with no data it stays unused.
        var pageObj = new GameObject();
        for (int i = 0; i < data["data"].Count(); i++)
		{
            // With 6 per page and 14 entries, pages start at i = 0, 6 and 12. They are numbered 1
            // to 3 at x 0, 70 and 140, and each one restarts its rows at the type's start
            // position.
            if (i % _itemPerPage == 0)
			{
                pageIdx ++;
                _posItem = _dicPositionItem[type];
                pageObj = Paginate.InitPage(_pageController, pageIdx, posPage);
                posPage.x += 70;
			}

            var rowObj = Instantiate(_row) as GameObject;
			if (rowObj != null)
			{
                rowObj.name = "Row" + (i + 1);
                rowObj.transform.parent = pageObj.transform;
                rowObj.transform.localPosition = new Vector3(_posItem.x, _posItem.y, 0);
                rowObj.transform.localScale = Vector3.one;

                if (type == "HistoryItemBet")
                {
                    rowObj.GetComponentInChildren<HistoryItemBet>().Init(
                        i + 1,
                        (int)data["data"][i]["goldBid"],
                        (int)data["data"][i]["numberLine"],
                        (int)data["data"][i]["goldEarn"],
                        data["data"][i]["date"].ToString()
                    );
                }
                else if (type == "HistoryItemTopWin")
                {
                    rowObj.GetComponentInChildren<HistoryItemTopWin>().Init(
                        data["data"][i]["NickName"].ToString(),
                        (int)data["data"][i]["goldWin"]
                    );
                }
			}

            // Bet rows step down by 70 from y 140, so six rows sit at 140, 70, 0, -70, -140 and
            // -210.
            _posItem.y -= _dicItemHeight[type];
		}

		Paginate.ChangePage(null);
	}
}
