/*
 * Wraps TapjoyPlugin. Awake registers this object as the callback target and connects using appId
 * and appSecretKey. The plugin calls the public methods below by name. A successful connect
 * requests points, and loading them queries and spends the whole balance. Spend confirmation then
 * credits that amount once to MenuModel's career MoneyFromStore. moneyWasAdded prevents a second
 * credit, and the error callbacks set it so nothing is credited. Loaded ads are shown at once.
 */
using UnityEngine;

public class TJManager : MonoBehaviour
{
		private int virtualMoneyValue;
		private bool moneyWasAdded;
        public string appId = "YOUR_APP_ID";
	    public string appSecretKey = "YOUR_APP_SECRET_KEY";
		
		void Awake()
		{
				// The object survives scene loads, so late callbacks still find it.
				DontDestroyOnLoad( this );
				// Callbacks are addressed by GameObject name, which must match the string passed
				// to SetCallbackHandler.
				this.gameObject.name = this.GetType().ToString(); // So we know what object to call back to
				TapjoyPlugin.SetCallbackHandler( this.GetType().ToString() );
				TapjoyPlugin.RequestTapjoyConnect( appId, appSecretKey );
		}
	
	    public static void ShowTapJoyOffers()
		{
			
            TapjoyPlugin.ShowOffers();
		}
	
		public static void GetTapJoyPoints()
		{
            TapjoyPlugin.GetTapPoints();
		}

        public static void GetAd()
        { 
            TapjoyPlugin.GetDisplayAd();
        }

        /// <summary>
        /// Defaults to 320x50 at (0,0); coordinates are truncated to int.
        /// </summary>
        public static void ShowAd(TapjoyDisplayAdSize size = TapjoyDisplayAdSize.SIZE_320X50, Vector2 position = new Vector2())
        { 
            TapjoyPlugin.SetDisplayAdSize( size );
            TapjoyPlugin.MoveDisplayAd( (int)position.x, (int)position.y);
            TapjoyPlugin.ShowDisplayAd();
        }
	    
        public static void HideAd()
        { 
            TapjoyPlugin.HideDisplayAd();
        }
        
        public static void GetFulscreenAd()
        { 
            TapjoyPlugin.GetFullScreenAd();
        }

        public static void ShowFullscreenAd()
        { 
            TapjoyPlugin.ShowFullScreenAd();
        }
        
        // Callbacks
		
		// Tap Connect callbacks
		public void TapjoyConnectSuccess( string message )
		{
            GetTapJoyPoints();
		}
		
		public void TapjoyConnectFail( string message )
		{
			Debug.Log( "TJ CONNECT FAIL" );
		}
				
		// Tap Point callbacks
		public void TapPointsLoaded( string message )
		{
			Debug.Log( "TapPointsLoaded: "+message );
			// Cleared so the coming TapPointsSpent credits the amount. The full balance is spent,
			// so a balance of 150 spends 150 and then credits 150.
			moneyWasAdded = false;
			virtualMoneyValue = TapjoyPlugin.QueryTapPoints();
			TapjoyPlugin.SpendTapPoints( virtualMoneyValue );
		}
		
		public void TapPointsLoadedError( string message )
		{
			moneyWasAdded = true;
			Debug.Log( "TapPointsLoadedError: "+message );
		}
		
		public void TapPointsSpent( string message )
		{
			Debug.Log("============================================= TapPointsSpent: "+message );
			// A repeated spent callback, or one after an error, adds nothing.
			if(!moneyWasAdded){
				moneyWasAdded = true;
				Debug.Log("KASA: "+virtualMoneyValue);
				// The flag is already set, so if MenuModel.Instance is missing the amount is not
				// credited later.
				if(MenuModel.Instance){
					MenuModel.Instance.career.MoneyFromStore += virtualMoneyValue;
				}
			}
		}
		
		public void TapPointsSpendError( string message )
		{
			moneyWasAdded = true;
			Debug.Log( "TapPointsSpendError: "+message );
		}
        
        
       // Full screen ad
        public void FullScreenAdLoaded( string message )
		{
            ShowFullscreenAd();
		}
		
		public void FullScreenAdError( string message )
		{
			Debug.Log( "FullScreenAdError: "+message );
		}
         
        
       // Display ad
        public void DisplayAdLoaded( string message )
		{
            // Shows the ad with the default size and position.
            ShowAd();
		}
		
		public void DisplayAdError( string message )
		{
			Debug.Log( "DisplayAdError: "+message );
		}
         
}
