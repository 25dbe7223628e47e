/*
 * On Awake, hands the scene's popup dialog and tween to the MenuModel singleton when it exists.
 */
using UnityEngine;

public class PopupControllerDataHelper : MonoBehaviour 
{
	public PopupDialog popup;
	public UITweener gcTween;
	void Awake()
	{
		if(MenuModel.Instance)
		{
			MenuModel.Instance.Popup = popup;
			
			MenuModel.Instance.GcTween = gcTween;
		}
	}
}
