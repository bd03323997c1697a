/*
 * Fills the bet history list. It passes its page container, row prefab and page size to
 * HistoryInit, and the "HistoryItemBet" type chooses the row start, the spacing and the row
 * component.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class HistoryBet : MonoBehaviour {

    public static HistoryBet Instancle;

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
        InitHistory.GetComponent<HistoryInit>().Init(objParam, ItemPerPage, data, "HistoryItemBet");
    }
}
