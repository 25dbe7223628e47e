/*
 * Two NGUI helpers: a button that holds a click flag until release, reset or disabling, and a
 * sizer that each frame copies a transform's x scale into a panel's clip width.
 */
using UnityEngine;
 
public class MyButtonNGUI : MonoBehaviour
{
	private bool clicked = false;
	
	public bool Clicked
	{
		get { return clicked; }
		set { this.clicked = value; }
	}
	
	private bool enable = false;
	
	public bool Enable
	{
		get { return enable; }
		set 
		{
			// Turning off also clears the click flag, so a stale click is not read after the
			// button is re-enabled.
			enable = value;
			this.gameObject.active = enable;
			if(!enable)
			{
				Clicked = false;
			}
	    }
	}
	private void OnPress(bool isDown)
    {
        if (!isDown)
        {
          this.clicked = false;
        }
    }
 
    private void OnClick()
    {
	  this.clicked = true;
    }
}

public class MyPanelSizerNGUI : MonoBehaviour
{
    protected UIPanel panel;
	public Transform sizeElement;
	
	void Start()
	{
	   this.panel = GetComponent<UIPanel>();
	}
	
	void Update ()
    {
	  Vector4 v = panel.clipRange;
      v.z =  this.sizeElement.localScale.x;
      panel.clipRange = v;
	}
}
