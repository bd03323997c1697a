/*
 * Fills the bingo history list through HistoryInit, using the same "HistoryItemBet" row layout and
 * component as the bet history. Each entry therefore needs goldBid, numberLine, goldEarn and date.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class HistoryBingo : MonoBehaviour {

    public static HistoryBingo Instancle;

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
