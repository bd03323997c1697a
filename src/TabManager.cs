/*
 * Handles a tab code by recoloring every tab label to mark the chosen one, showing loading, hiding
 * pagination, then requesting that tab's server data.
 */
using UnityEngine;

public class TabManager : MonoBehaviour
{
	public GameObject[] NumberOfTabs; //list of objects with UILabel components

	public Color TabDisable;
	public Color TabChoice; //choosen tab color

	public Pagination Paginate;

	public void ChangeTab(int tabCode)
	{
		if(tabCode < 0 || tabCode > NumberOfTabs.Length){ return; }
		for(int i = 0; i < NumberOfTabs.Length; i++)
		{
			// Only the label at index tabCode gets TabChoice, and every other label gets
			// TabDisable.
			NumberOfTabs[i].GetComponentInChildren<UILabel>().color = (tabCode == i) ? TabChoice : TabDisable;
		}
		Loading.Instancle.ShowLoading();
		Paginate.DisplayPagination(false);
		// Codes 0, 1 and 2 each start one server call, and any other code only logs.
		switch(tabCode)
		{
		case 0:
			ConnectServerOnClick.Instancle.ApiClick_1001 ();
			break;
		case 1:
			ConnectServerOnClick.Instancle.ApiClick_1004 ();
			break;
		case 2:
			ConnectServerOnClick.Instancle.ApiClick_1008 ();
			break;
		default:
			Debug.Log ("ERROR. Could not open tab: " + tabCode + ".");
			break;
		}
	}
}
