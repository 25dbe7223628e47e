// Stand-in for NGUI: UISlicedSprite, a nine-sliced sprite; here the same as a plain sprite.
using UnityEngine;

public class UISlicedSprite : UISprite
{
}
