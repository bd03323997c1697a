/*
 * Fills the top-win list through HistoryInit with the "HistoryItemTopWin" layout, so each data
 * entry needs NickName and goldWin. The objParam keys are the ones that HistoryInit.Init reads.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class HistoryTopWin : MonoBehaviour {

    public static HistoryTopWin Instancle;

	public GameObject InitHistory;
	public GameObject PageController;
    public GameObject Row;
	public int ItemPerPage = 6;

	void Start () 
	{
        Instancle = this;
	}

    public void Init(JObject data)
    {
        var objParam = new Dictionary<string, GameObject>() 
        {
            {"pageController", PageController},
            {"row", Row}
        };
        InitHistory.GetComponent<HistoryInit>().Init(objParam, ItemPerPage, data, "HistoryItemTopWin");
    }
}
