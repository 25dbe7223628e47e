// Stand-in for NGUI: UICheckbox; a click toggles it, a change is sent by name to eventReceiver, and
// checkboxes sharing a radioButtonRoot act as one radio group.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    // Shown while checked, hidden (disabled) while not; optional.
    public UISprite checkSprite;
    // State before anything sets isChecked.
    public bool startsChecked = false;
    // When set, checking this box unchecks every other checkbox under this transform, and a click
    // on a checked box leaves it checked.
    public Transform radioButtonRoot;
    // Object told of each change, by SendMessage(functionName, isChecked); none when null.
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    private bool mSet = false;
    private bool mChecked;

    public bool isChecked
    {
        get { return mSet ? mChecked : startsChecked; }
        set
        {
            if (value == isChecked)
            {
                return;
            }
            if (value && radioButtonRoot != null)
            {
                foreach (UICheckbox other in radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>(true))
                {
                    if (other != this && other.isChecked)
                    {
                        other.isChecked = false;
                    }
                }
            }
            mSet = true;
            mChecked = value;
            showCheckSprite();
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, value);
            }
        }
    }

    void Start()
    {
        showCheckSprite();
    }

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (radioButtonRoot != null && isChecked)
        {
            return;
        }
        isChecked = !isChecked;
    }

    private void showCheckSprite()
    {
        if (checkSprite != null)
        {
            checkSprite.enabled = isChecked;
        }
    }
}
