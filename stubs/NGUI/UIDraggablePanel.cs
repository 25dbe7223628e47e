// Stand-in for NGUI: UIDraggablePanel, a panel the player drags to scroll; here it only marks the
// object that holds the scrolled items.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
