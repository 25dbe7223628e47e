// Stand-in for NGUI: UIButtonColor, the colour a button shows when idle; it keeps the colour and
// draws nothing.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    private Color mDefaultColor = Color.white;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; }
    }
}
