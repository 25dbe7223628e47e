// Stand-in for NGUI: UISlider; it keeps a value clamped to 0..1 and tells its receiver when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    // Object told of each change, by SendMessage(functionName, value); none when null.
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    // The value as set in the scene; read and write it through sliderValue.
    public float rawValue = 1f;

    public float sliderValue
    {
        get { return Mathf.Clamp01(rawValue); }
        set
        {
            float old = sliderValue;
            rawValue = Mathf.Clamp01(value);
            if (rawValue != old && eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, rawValue);
            }
        }
    }
}
