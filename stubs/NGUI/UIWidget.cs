// Stand-in for NGUI: UIWidget, the base of labels and sprites; it keeps its colour and draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }
}
