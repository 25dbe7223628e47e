// Stand-in for the MobileBloom image effect (Unity's mobile bloom camera effect); it changes nothing,
// as nothing is drawn.
using UnityEngine;

public class MobileBloom : MonoBehaviour
{
}
