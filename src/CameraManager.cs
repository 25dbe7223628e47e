/*
 * Turns camera effect components on or off by type name, but only for groups whose minimum detail
 * level the current detail setting reaches. The last instance to wake up is the one exposed
 * through the static Instance property.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CameraManager : MonoBehaviour
{
    [System.Serializable]
    public class ProcessGroup
    {
        public string processName;
        public QualityManager.Details minimumDetailValue;
    }

    public CameraManager.ProcessGroup[] ProcessGroups;

    public QualityManager.Details details = QualityManager.Details.High;
	
	public void enableProcess(string processName, bool enable)
    {
        foreach (ProcessGroup pg in ProcessGroups)
        {
			// Details are compared by enum order, so a group is skipped when details is below its
			// minimum. A name listed twice is toggled once per entry.
			if (pg.processName == processName && details >= pg.minimumDetailValue)
            {
                // The component is looked up on the main camera by type name and added there if it
                // is absent, so enabling a process creates the component on first use.
                MonoBehaviour im = Camera.mainCamera.GetComponent(processName) as MonoBehaviour;
                
				if (im == null)
                {
                    im = Camera.mainCamera.gameObject.AddComponent(processName) as MonoBehaviour;
                }
				im.enabled = enable;
            }
        }
    }

	private static CameraManager _instance;
	
	public static CameraManager Instance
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
}
