// Stand-in for NGUI: UIButton, a clickable button's colours; here the same as UIButtonColor.
using UnityEngine;

public class UIButton : UIButtonColor
{
}
