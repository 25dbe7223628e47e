/*
 * Holds player settings (audio, 3D view, vibrations, quality and control schemes) and copies them
 * to PlayerPrefs, MusicManager and CameraControl. init loads the saved values. On a first start it
 * first writes defaults through the setters, and a version check resets some sensitivities once.
 * Setters save immediately, except quality, which waits for setQuality.
 */
using UnityEngine;

using System.Collections.Generic;


[System.Serializable]
public class PropertiesModel {

	public float musicVolume=1;
	public float soundVolume=1;


	public bool mode3d = true;
	public bool equalizer=true;
	public bool isMusicOn=true;
	public bool isSoundOn=true;
	public bool vibrations=true;
	
	//sensitivity properties
	public float iPadAccelSensitivityRate=1;
	public float iPodPhoneAccelSensitivityRate=1;
	public float iPadJoyLean=1;
	public float iPodPhoneJoyLean=1;
	public float iPadJoySensitivityRate=1;
	public float iPodPhoneJoySensitivityRate=1;
	
	public Vector2 iPadJoystickScreenPart = new Vector2(2,2);
	public Vector2 iPodPhoneJoystickScreenPart = new Vector2(3,3);
	
	public float buttonTurnTime=0.5f;
	public float buttonTurnMin=0.1f;
	
	public float minSensitivityValue=0.2f;
	
	public float joyDeadzone=0.1f;
	
	
	public int qualityLevel;

	public int controlsIndex;

	public FlashoutVersion currentVersion = FlashoutVersion.V_1_1; 
	public int LOW_LEVEL_BASE = 1;
	
	protected bool isQualityChanged=true;
	
	public List<ControllType> controls = new List<ControllType>();
	
	public void init(){
		qualityLevel = PlayerPrefs.GetInt("QualityLevel");
		
		// The HowToPlayPush key is set only after that popup is answered, so until then every
		// start counts as a first start.
		bool firstStart = PlayerPrefs.GetInt("HowToPlayPush") == 1 ? true : false ;
		
		if(!firstStart){
			// The defaults go through the setters so they are saved before the reads below.
			// Without them a fresh install would read volumes of 0 and every switch off. mode3d
			// and vibrations get no default, so they read as off.
			IsMusicOn=true;
			IsSoundOn=true;
			Equalizer=true;
			MusicVolume=0.5f;
			SoundVolume=1;
			for(int i=0;i<controls.Count;i++){
				controls[i].Sensitivity = 0.5f;
			}
		}
		
		
		Debug.Log("Version: "+(FlashoutVersion)(PlayerPrefs.GetInt("FlashoutVersion"))+ " current: "+currentVersion);
		// If the stored version is below 1, including an unset key read as 0, the sensitivity of
		// controls from index 3 on is reset to 0.5. The current version is then stored so this
		// runs only once.
		if(PlayerPrefs.GetInt("FlashoutVersion") < 1){
			if(controls.Count>2){
				for(int i=3;i<controls.Count;i++){
					controls[i].Sensitivity = 0.5f;
				}
			}
			PlayerPrefs.SetInt("FlashoutVersion",(int)(currentVersion));
		}
		
		mode3d = PlayerPrefs.GetInt("3D MODE") == 1 ? true : false ;
		CameraControl.mode = mode3d ? CameraMode.SBS3D_VP : CameraMode.Default;
		equalizer = PlayerPrefs.GetInt("EQUALIZER") == 1 ? true : false ;
		isSoundOn = PlayerPrefs.GetInt("isSoundOn") == 1 ? true : false ;
		// MusicManager may not exist yet. Each push is then skipped, but the fields still hold the
		// loaded values.
		if(MusicManager.Instance){
			MusicManager.Instance.MuteSounds = !isSoundOn;
		}
		isMusicOn = PlayerPrefs.GetInt("isMusicOn") == 1 ? true : false ;
		if(MusicManager.Instance){
			MusicManager.Instance.MuteMusic = !isMusicOn;
		}
		vibrations = PlayerPrefs.GetInt("VIBRATIONS") == 1 ? true : false ;
		
		soundVolume = PlayerPrefs.GetFloat("SOUND");
		if(MusicManager.Instance){
			MusicManager.Instance.SoundVolume= soundVolume;
		}
		musicVolume = PlayerPrefs.GetFloat("MUSIC");
		if(MusicManager.Instance){
			MusicManager.Instance.MusicVolume= musicVolume;
		}
		controlsIndex = PlayerPrefs.GetInt("CONTROLSINDEX");
	}
	
	
	public bool isMode3d(){
		return mode3d;	
	}
	
	public float controllerSensitivity(){
		return 1.0f;
	}
	
	
	public void setMode3d(bool mode){
		mode3d = mode;
		PlayerPrefs.SetInt("3D MODE",mode3d ? 1 : 0);
		
		if(mode3d){
			CameraControl.mode = CameraMode.SBS3D_VP;
		} else {
			CameraControl.mode = CameraMode.Default;	
		}
		
	}
	
	public int ControlsIndex{
		get{return controlsIndex;}
		set{
			controlsIndex=value;
			PlayerPrefs.SetInt("CONTROLSINDEX",controlsIndex);
		}
	}
	
	public bool IsMusicOn{
		get{return isMusicOn;}
		set{
			isMusicOn = value;
			if(MusicManager.Instance){
				MusicManager.Instance.MuteMusic = !isMusicOn;
			}
			PlayerPrefs.SetInt("isMusicOn", isMusicOn ? 1 : 0);
			// After the mute state changes, the stored volume is applied again.
			if(MusicManager.Instance){
				MusicManager.Instance.MusicVolume = musicVolume;
			}
		}
	}
	public bool IsSoundOn{
		get{return isSoundOn;}
		set{
			isSoundOn = value;
			if(MusicManager.Instance){
				MusicManager.Instance.MuteSounds = !isSoundOn;
			}
			PlayerPrefs.SetInt("isSoundOn", isSoundOn ? 1 : 0);
			if(MusicManager.Instance){
				MusicManager.Instance.SoundVolume = soundVolume;
			}
		}
	}
	
	public bool Vibrations{
		get{return vibrations;}
		set{
			vibrations = value;
			// The saved value is 1 only when vibrations are enabled and the device model is
			// "iPhone" or the platform is Android. The field keeps the requested value, so on
			// other devices the next init reads vibrations as off.
			if(vibrations && (SystemInfo.deviceModel == "iPhone" || Application.platform == RuntimePlatform.Android)){
						
				PlayerPrefs.SetInt("VIBRATIONS",1);
			} else {
				PlayerPrefs.SetInt("VIBRATIONS",0);
			}
		}
	}
	
	public bool Equalizer{
		get{return equalizer;}
		set{
			equalizer = value;
			PlayerPrefs.SetInt("EQUALIZER",equalizer ? 1 : 0);
			
		}
	}
	
	public float MusicVolume{
		get{return musicVolume;}
		set{
			musicVolume = value;
			PlayerPrefs.SetFloat("MUSIC",musicVolume);
			if(MusicManager.Instance){
				MusicManager.Instance.MusicVolume= musicVolume;
			}
			
		}
	}
	
	public float SoundVolume{
		get{return soundVolume;}
		set{
			soundVolume = value;
			PlayerPrefs.SetFloat("SOUND",soundVolume);
			if(MusicManager.Instance){
				MusicManager.Instance.SoundVolume= soundVolume;
			}
		}
	}
	
	
	public int QualityLevel{
		get{return qualityLevel;}
		set{
			qualityLevel=value;
			PlayerPrefs.SetInt("QualityLevel",qualityLevel);
			// Marks the level as changed; setQuality applies it later.
			isQualityChanged=true;	
		}
	}
	
	/// <summary>
	/// Applies the level once per change. Because isQualityChanged starts true, the first call
	/// always applies. With LOW_LEVEL_BASE 1 and qualityLevel 2, Unity level 3 is set, and true
	/// also applies the costly changes.
	/// </summary>
	public void setQuality(){
		if(isQualityChanged){
			QualitySettings.SetQualityLevel(LOW_LEVEL_BASE+qualityLevel,true);
			isQualityChanged = false;
		}
	}
}
