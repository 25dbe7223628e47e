// Stand-in for Prime31 Google in-app billing: GoogleIAB, the calls to Google Play; it answers at once
// through GoogleIABManager's events, and every purchase fails unless a test has set testPays.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    // Only tests set this (in their own code, for their own run): then purchaseProduct succeeds.
    // Nothing else sets it: no setting, no environment variable.
    internal static bool testPays = false;

    // Products bought and not yet consumed.
    private static readonly List<string> owned = new List<string>();

    internal static bool loggingEnabled = false;

    // Billing is there: raises billingSupportedEvent.
    public static void init(string publicKey)
    {
        GoogleIABManager.raiseBillingSupported();
    }

    public static void enableLogging(bool shouldEnable)
    {
        loggingEnabled = shouldEnable;
    }

    // Raises queryInventorySucceededEvent with the products bought and not consumed (none unless a
    // test paid) and no sku details.
    public static void queryInventory(string[] skus)
    {
        List<GooglePurchase> purchases = new List<GooglePurchase>();
        foreach (string sku in owned)
        {
            purchases.Add(new GooglePurchase { productId = sku });
        }
        GoogleIABManager.raiseQueryInventorySucceeded(purchases, new List<GoogleSkuInfo>());
    }

    // Raises purchaseFailedEvent; when a test set testPays, purchaseSucceededEvent instead.
    public static void purchaseProduct(string sku)
    {
        if (!testPays)
        {
            GoogleIABManager.raisePurchaseFailed("purchase of " + sku + " failed: this build has no payment");
            return;
        }
        if (!owned.Contains(sku))
        {
            owned.Add(sku);
        }
        GoogleIABManager.raisePurchaseSucceeded(new GooglePurchase { productId = sku });
    }

    // Raises consumePurchaseSucceededEvent for a product that was bought and not consumed yet, and
    // consumePurchaseFailedEvent otherwise.
    public static void consumeProduct(string sku)
    {
        if (owned.Remove(sku))
        {
            GoogleIABManager.raiseConsumePurchaseSucceeded(new GooglePurchase { productId = sku });
        }
        else
        {
            GoogleIABManager.raiseConsumePurchaseFailed("cannot consume " + sku + ": it is not owned");
        }
    }

    // Forgets what was bought, the pay flag and the event handlers; for tests.
    internal static void reset()
    {
        owned.Clear();
        testPays = false;
        GoogleIABManager.reset();
    }
}
