// Stand-in for Prime31 Google in-app billing: GooglePurchase, one bought product.
using UnityEngine;

public class GooglePurchase
{
    public string productId { get; set; }

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId;
    }
}
