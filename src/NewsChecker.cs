/*
 * Downloads a text file at start and compares it with the text stored under the "JUJUNEWS"
 * PlayerPrefs key. If they differ, the tween is enabled to flag unseen news. saveCurrentNews
 * stores the downloaded text, so the flag stays off on later runs until the file changes.
 */
using UnityEngine;
using System.Collections;

public class NewsChecker : MonoBehaviour
{
	public string newsFileURL = "http://news.example/News/new.txt";
    public UITweener tween;

    private string lastNews;
    private string currentNews;

    IEnumerator Start()
    {
        // The tween is disabled first, so it plays only when the news differs.
        resetTween();

        lastNews = PlayerPrefs.GetString( "JUJUNEWS" );

        WWW link = new WWW(newsFileURL);

		yield return link;

        // On a download error the method stops and the tween stays disabled.
        if (link.error == null)
        {
            currentNews = link.text;
            checkCurrentNewsNumber();
        }
    }

    void checkCurrentNewsNumber()
    {
        if (currentNews != lastNews)
        {
            enableTween();
        }
    }

    public void resetTween()
    {
        if (tween)
        {
            tween.enabled = false;
            tween.Reset();
        }
    }

    public void enableTween()
    {
        if (tween)
        {
            tween.enabled = true;
            tween.Reset();
        }
    }

    public void saveCurrentNews()
    {
        PlayerPrefs.SetString( "JUJUNEWS", currentNews );
    }

}
