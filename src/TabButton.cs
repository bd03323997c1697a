/*
 * On click, sends FunctionName with TabCode to the TabManager object, or does nothing when that
 * object is unset.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	public GameObject TabManager;
	public int TabCode;
	public string FunctionName = "ChangeTab";

	public void OnClick()
	{
		if(this.TabManager == null)
		{
			return;
		}
		TabManager.SendMessage(FunctionName, TabCode);
	}
}
