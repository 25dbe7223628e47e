// Stand-in for NGUI: UITweener, an animation of a widget's property; here it keeps its state and
// animates nothing.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    // How far the tween has run, 0 at its start and 1 at its end.
    public float tweenFactor = 0f;

    // Puts the tween back to its start.
    public void Reset()
    {
        tweenFactor = 0f;
    }
}
