// Stand-in for NGUI: SpringPanel, which springs a panel to a local position; here the panel moves
// there at once.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    // Last position asked for, and the spring strength it was asked with.
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    // Moves go to the local position pos and returns go's SpringPanel (added if missing).
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        go.transform.localPosition = pos;
        return sp;
    }
}
