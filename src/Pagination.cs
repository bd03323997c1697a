/*
 * Builds an NGUI page switcher. InitPage adds empty page containers to a static list shared by
 * every instance, and InitNumber adds a numbered button for each page that shows its panel and
 * recolours the tabs through OnPageclick. ChangePage moves a 1-based page counter by the clicked
 * object's name, clamps it to the page count and shows only the matching page.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pagination : MonoBehaviour
{
    public GameObject PrefabNumPage;
    public GameObject LabelPage;
	
	public Color TabDisable;
	public Color TabChoice;
	
    private int _currentPage = 1;
    /// <summary>
    /// Being static, this list is filled by every Pagination instance, and ChangePage takes its
    /// count as the last page number.
    /// </summary>
    public static List<GameObject> ListPages = new List<GameObject>();
    private readonly List<GameObject> _numberButtons = new List<GameObject>();

	void Start()
	{
	    DisplayPagination(false);
	}
	
	public void DisplayPagination(bool isOn)
	{
	    gameObject.SetActive(isOn);
	}

	public void InitNumber(GameObject numberController, int i, GameObject panelPage, Vector3 pos)
	{
        var obj = Instantiate(PrefabNumPage) as GameObject;
	    if (obj == null)
	    {
	        return;
	    }
	    obj.name = "Num" + i;
        obj.transform.parent = numberController.transform;

        obj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        obj.transform.localScale = Vector3.one;

        obj.GetComponentInChildren<UILabel>().text = string.Format("{0}", i);
        // Only button 1 starts highlighted, matching _currentPage starting at 1.
        obj.GetComponentInChildren<UILabel>().color = (i-1 == 0) ? TabChoice : TabDisable;
		
        obj.GetComponent<UIToggledObjects>().activate.Add(panelPage);

        _numberButtons.Add(obj);
		
		EventDelegate ev = new EventDelegate(this, "OnPageclick");
		// Passes the 0-based index, so button "1" sends 0 and matches _numberButtons[0] in OnPageclick.
		ev.parameters[0].value = (i-1);
		obj.GetComponent<UIButton>().onClick.Add(ev);
	}
	
	public void OnPageclick(int tabCode)
	{
		for(int i = 0; i < _numberButtons.Count; i++)
		{
			// Only the clicked button gets TabChoice; all others revert to TabDisable.
			_numberButtons[i].GetComponentInChildren<UILabel>().color = (tabCode == i) ? TabChoice : TabDisable;
		}
	}

    public GameObject InitPage(GameObject pageController, int index, Vector3 posPagination)
    {
        var page = new GameObject();
        page.transform.parent = pageController.transform;
        page.name = "Page" + index;
        page.transform.localPosition = Vector3.zero;
        page.transform.localScale = Vector3.one;

        ListPages.Add(page);
        return page;
    }

    public void ChangePage(GameObject go = null)
    {
        // A null sender resets to page 1, while an unmatched name leaves the page unchanged but
        // still refreshes the view.
        var tag = (go == null) ? "first" : go.name.ToLower();
        switch (tag)
        {
            case "next":
                _currentPage++;
                break;
            case "prev":
                _currentPage--;
                break;
            case "first":
                _currentPage = 1;
                break;
            case "last":
                _currentPage = ListPages.Count;
                break;
        }
        // With 4 pages at page 4, "next" gives 5 and is clamped back to 4; with no pages the
        // second check leaves 0.
        if (_currentPage <= 1)
        {
            _currentPage = 1;
        }
        if (_currentPage >= ListPages.Count)
        {
            _currentPage = ListPages.Count;
        }
        LabelPage.GetComponent<UILabel>().text = string.Format("{0}", _currentPage);
        // Page n is ListPages[n - 1], so page 2 shows index 1.
        for (int i = 0; i < ListPages.Count; i++)
		{
		    ListPages[i].gameObject.SetActive(i == (_currentPage - 1));
		}
    }
}
