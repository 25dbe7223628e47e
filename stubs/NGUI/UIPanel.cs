// Stand-in for NGUI: UIPanel, the clipping area of its widgets; it keeps the clip rectangle and clips
// nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    private Vector4 mClipRange = Vector4.zero;

    // Centre x, centre y, width, height.
    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }
}
