// Stand-in for Tapjoy: TapjoyPlugin, offers, ads and Tap points; ads and offers show nothing, the
// balance is always 0, and the answers go by name (SendMessage) to the callback handler object.
using UnityEngine;

public class TapjoyPlugin
{
    private const int points = 0;

    private static string handlerName;

    // The name of the GameObject that receives the callbacks.
    public static void SetCallbackHandler(string handlerName)
    {
        TapjoyPlugin.handlerName = handlerName;
    }

    // Answers TapjoyConnectSuccess.
    public static void RequestTapjoyConnect(string appID, string secretKey)
    {
        callback("TapjoyConnectSuccess", "");
    }

    // Prints a line; there are no offers to show, so no points are earned.
    public static void ShowOffers()
    {
        Debug.Log("Tapjoy offers");
    }

    // Answers TapPointsLoaded with the balance, "0".
    public static void GetTapPoints()
    {
        callback("TapPointsLoaded", points.ToString());
    }

    // The balance last loaded: 0.
    public static int QueryTapPoints()
    {
        return points;
    }

    // Answers TapPointsSpent with the balance left, "0", when the balance covers the amount, and
    // TapPointsSpendError otherwise.
    public static void SpendTapPoints(int amount)
    {
        if (amount <= points)
        {
            callback("TapPointsSpent", (points - amount).ToString());
        }
        else
        {
            callback("TapPointsSpendError", "not enough points");
        }
    }

    // There are no ads: answers DisplayAdError.
    public static void GetDisplayAd()
    {
        callback("DisplayAdError", "no ad available");
    }

    public static void SetDisplayAdSize(TapjoyDisplayAdSize size)
    {
    }

    public static void MoveDisplayAd(int x, int y)
    {
    }

    public static void ShowDisplayAd()
    {
    }

    public static void HideDisplayAd()
    {
    }

    // There are no ads: answers FullScreenAdError.
    public static void GetFullScreenAd()
    {
        callback("FullScreenAdError", "no ad available");
    }

    public static void ShowFullScreenAd()
    {
    }

    // Sends method with message to the handler object, if there is one.
    private static void callback(string method, string message)
    {
        if (string.IsNullOrEmpty(handlerName))
        {
            return;
        }
        GameObject handler = GameObject.Find(handlerName);
        if (handler != null)
        {
            handler.SendMessage(method, message);
        }
    }
}
