// Stand-in for Prime31 Google in-app billing: GoogleSkuInfo, the store details of a product; the
// stand-in never has any, so it carries nothing.
using UnityEngine;

public class GoogleSkuInfo
{
}
