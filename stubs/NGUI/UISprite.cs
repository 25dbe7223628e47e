// Stand-in for NGUI: UISprite, an atlas sprite widget; it keeps the sprite's name and draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
    private string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
