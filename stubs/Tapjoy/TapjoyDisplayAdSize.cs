// Stand-in for Tapjoy: TapjoyDisplayAdSize, the banner ad sizes.
using UnityEngine;

public enum TapjoyDisplayAdSize
{
    SIZE_320X50
}
