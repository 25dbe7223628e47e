/*
 * Shows or hides objects by detail level. Objects are grouped by two marker names, collected once
 * at Start, and then activated recursively according to details. Because of ExecuteInEditMode,
 * this also runs in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ObjectManager : MonoBehaviour
{
    public QualityManager.Details details = QualityManager.Details.High;
	
	private List<GameObject> mediumQualityObjects = new List<GameObject>();
	
	private List<GameObject> highQualityObjects = new List<GameObject>();
	
	public string mediumQlObjects = "MEDIUM_QL";
	
	public string highQlObjects = "HIGH_QL";
	
	private static ObjectManager _instance;
	
	public static ObjectManager Instance
	{
		get 
		{
			return _instance;
		}
	}
	
	void Awake()
    {
		useGUILayout = false;
		_instance = this;
	}
	
	void Start()
	{
		
		// FindObjectsOfType returns only active objects, so the lists have to be collected before
		// changeDetails deactivates any of them.
		Object[] objects = FindObjectsOfType(typeof(Transform));
		
		foreach (Transform a in objects)
		{
			// A name matching both markers counts only as medium, because of the continue.
			if (a.name == mediumQlObjects)
			{
                mediumQualityObjects.Add(a.gameObject);
				continue;
			}
			if (a.name == highQlObjects)
			{
                highQualityObjects.Add(a.gameObject);
			}
		}
		
		prevDetails = details;
		changeDetails();
	}
	
	private QualityManager.Details prevDetails;

    private void changeDetails()
	{
		
		// For example, Medium deactivates the HIGH_QL objects and keeps the MEDIUM_QL ones active.
		// Any level not listed shows both groups, the same as High.
		switch (details)
		{
		    case QualityManager.Details.High:
			    activationObjects(highQualityObjects, true);
			    activationObjects(mediumQualityObjects, true);
			    break;
		    case QualityManager.Details.Medium:
                activationObjects(highQualityObjects, false);
                activationObjects(mediumQualityObjects, true);
			    break;
		    case QualityManager.Details.Low:
				activationObjects(highQualityObjects, false);
				activationObjects(mediumQualityObjects, false);
			    break;
            default:
                activationObjects(highQualityObjects, true);
                activationObjects(mediumQualityObjects, true);
                break;
        }
	}
	
	private void activationObjects(List<GameObject> list, bool enable)
	{
	    foreach (GameObject g in list)
		{
			// Sets the active state of the object and all of its children.
			g.SetActiveRecursively(enable);
		}
	}
}
