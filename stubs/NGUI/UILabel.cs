// Stand-in for NGUI: UILabel, a text widget; it keeps its text and draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}
