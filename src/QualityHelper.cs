/*
 * On enable, deactivates this object and its children unless the saved quality level equals
 * qualityIndex.
 */
using UnityEngine;

public class QualityHelper : MonoBehaviour 
{
	public int qualityIndex;
	
	void OnEnable()
	{
		if(MenuModel.Instance.properties.QualityLevel != qualityIndex)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
