/*
 * A singleton that owns every menu model, initialises them once on the first Awake and survives
 * scene loads. Tracks and cups register themselves into Percents during init, and
 * calculateCareerPercents turns that list into a completion fraction. The class also pays one-time
 * money rewards for opening outside store and social pages. It queues an achievements popup until
 * no other popup is open.
 */
using UnityEngine;
using System.Collections;
using P31.Json;


public class MenuModel : MonoBehaviour, IExecution {
	
	private PopupDialog popupAchievements;
	
	private UITweener gcTween;
	
	public float tweenTime=5;
	
	public int facebookMoney=1000;
	public int ratemeMoney=1000;
	public int sisFreeMoney=20000;
	
	
	public PropertiesModel properties;
	public DifficultModel difficultModel;
	public PlaylistModel playlist;
	public ShipsModel ships;
	public ProfilesModel profiles;
	public RacesModel races;
	public CareerModel career;
	public SingleRaceModel single;
	public TimeRaceModel time;
	
	private static MenuModel _instance;
	protected System.Collections.Generic.List<IGamePercent> percents = new System.Collections.Generic.List<IGamePercent>();
	
	protected bool loadMenu=true;
			
	public Shop shop = new Shop();
	
	
	protected int menuMode=-1;
	
	private void Awake() {	
		useGUILayout = false;
		// _instance is set before the models initialise, because TrackModel and CupModel register
		// through MenuModel.Instance during init. Any later copy destroys its own object, so only
		// the first one remains.
		if( _instance == null){
			
			_instance = this;
			playlist.init();
			properties.init();
			ships.init();
			profiles.init();
			races.init();
			career.init();
			single.init();
			time.init();
			
			shop.init();
			DontDestroyOnLoad(this);
		} else {
			
			Destroy(gameObject);
		}
	}
	
	public static MenuModel Instance{ 
		get{return _instance;}
	}
	
	public int MenuMode{
		get{return menuMode;}	
		set{menuMode = value;}
	}
	
	public void resetGCTween(){
		if(gcTween){
			gcTween.enabled=false;
			gcTween.Reset();
			// Restores full opacity in case the tween stopped while the sprite was partly faded.
			Color alpha = gcTween.GetComponent<UISprite>().color;
			alpha.a=1;
			gcTween.GetComponent<UISprite>().color = alpha;
		}
	}
	
	public void startGCTween(){
		
		if(gcTween){
			gcTween.enabled=true;
			gcTween.Reset();
			// Schedules resetGCTween to run after tweenTime seconds.
			StartCoroutine(checkingTween());
		}
	}
	
	protected IEnumerator checkingTween(){
		yield return new WaitForSeconds(tweenTime);
		
		resetGCTween();
	}
	
	
	
	public System.Collections.Generic.List<IGamePercent> Percents{
		get{return percents;}
		set{percents = value;}
	}
	
	/// <summary>
	/// Adds the Weight of every counted item and the MaxWeight of every item that is not ignored,
	/// giving a fraction from 0 to 1. For example, one unlocked track (1 of 1) plus a passed
	/// two-star cup (5 of 10) gives 6/11, about 0.55.
	/// </summary>
	public float calculateCareerPercents(){
		int resultValue=0;
		int maxValue=0;
		foreach(IGamePercent item in Percents){
			if(!item.IgnoreObject){
				if(item.PercentAdd){
					resultValue = resultValue+item.Weight;
				}
				
				maxValue = maxValue+item.MaxWeight;
			}
		}
		
		return (float)resultValue/(float)maxValue;
	}
	
	public void likeWeldedexOnFacebook(){
		// The reward is paid only while the key is unset, but the page opens on every call.
		// FacebookPush reads the same key, so paying the reward also stops that prompt.
		bool m = PlayerPrefs.GetInt("FacebookPush") == 1 ? true : false ;
		
		if(!m){
			career.Money = career.Money + facebookMoney;
			PlayerPrefs.SetInt("FacebookPush",1);	
		}
		
		Application.OpenURL("http://www.facebook.com/pages/Weldedex/000000000000000?ref=hl");
	}
	
	public void rateOnAppStore(){
		// RateMePush reads this same key, so paying the reward also stops that prompt.
		bool m = PlayerPrefs.GetInt("RATEMEAPPSTORE") == 1 ? true : false ;
		
		if(!m){
			PlayerPrefs.SetInt("RATEMEAPPSTORE",1);	
			career.Money = career.Money + ratemeMoney;
		}
		
		Application.OpenURL("market://details?id=pl.weldedex.flashout3dpaid");
	}
	
	public void getSISFromAppStore(){
		bool m = PlayerPrefs.GetInt("SISFREE") == 1 ? true : false ;
		
		if(!m){
			PlayerPrefs.SetInt("SISFREE",1);	
			career.Money = career.Money + sisFreeMoney;
		}
		Application.OpenURL("market://details?id=pl.weldedex.therun");
			
		
	}
	
	protected IEnumerator checking(){
		
		// Polls every 0.1 s until no popup is open, then tries once. If popupAchievements is not
		// assigned, nothing shows but the polling still ends.
		bool showed = false;
		while(!showed){
			if(!PopupDialog.isPopup){
				
				showed = true;	
				showPopup();
				
			}	
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void achievementPopupShow(){
		 StartCoroutine(checking());
	}
	
	
	public void showPopup(){
			
		if(!PopupDialog.isPopup && popupAchievements){
			
			popupAchievements.Executive=this;
			popupAchievements.text.text="ACHIEVEMENTS UNLOCKED";
			popupAchievements.gameObject.SetActiveRecursively(true);
		}	
	}

	public void confirm(){
	}
	
	public void deny(){
	}
	
	
		
	public PopupDialog Popup{
		get{return popupAchievements;}
		set{popupAchievements=value;}
	}
	
	
	public UITweener GcTween{
		get{return gcTween;}
		set{gcTween=value;}
	}
	
	public bool LoadMenu{
		get{return loadMenu;}
		set{loadMenu = value;}
	}
	
	

}
