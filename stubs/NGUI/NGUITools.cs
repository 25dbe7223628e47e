// Stand-in for NGUI: NGUITools, helpers to add and remove UI objects; both really do it.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab as the last child of parent, at local position zero, no rotation, scale one,
    // on parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // Destroys obj; a GameObject is first taken out of its parent, so that it is no longer found
    // among the parent's children before the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }
}
