/*
 * Runs a race HUD built from this object's children: Awake indexes each direct child by name and
 * binds buttons under fixed child names, and OnEnable picks a control scheme from the menu's
 * selected control entry and restarts two per-frame coroutines that compute bar rectangles and
 * time texts. Race code pushes values in through the set and enable methods, which update texts,
 * start Animation2D children and cache button states. SetupButtonScheme uses those caches to carry
 * state over when it swaps to the other button set, the one with the "_C" suffix. OnGUI draws the
 * speed and energy bars clipped to widths scaled by their percentages, and Escape, Menu or lost
 * focus opens the quick menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainView : MonoBehaviour, IHUD, IStartable {

	public Texture2D energyBar;
    public Texture2D speedBar;
    public Texture2D[] flashBars;
   	public Texture2D[] icons;
   	
   	public GUIElement finalLap;

    public Rect speedPixelInset = new Rect();
    public Rect energyPixelInset = new Rect();

    public GUIElement optionsButton;

    public float finalLapTimeInfo=2.0f;

    /// <summary>
    /// Keyed by direct child name; Awake's Add throws if two children share a name.
    /// </summary>
    private Dictionary<string, Transform> hudElements = new Dictionary<string, Transform>();

    public float fadeTime = 2;

    /// <summary>
    /// Group rectangles for the speed and energy bars, recomputed each frame by drawing(); OnGUI
    /// clips the full textures to them, so a narrower group shows less of the bar.
    /// </summary>
    private Rect r = new Rect(), r2 = new Rect();
    /// <summary>
    /// Texture rectangles inside the groups; Awake sets only their sizes, so they sit at the group
    /// origin.
    /// </summary>
    private Rect sTexRect = new Rect(), eTexRect = new Rect();
    // speed
    private bool isTimeMode = false;
    /// <summary>
    /// Holds the square of the value passed to setSpeedPercent, not the value itself.
    /// </summary>
    private float speedPercent = 1f;

    // hp
    private float energyPercent = 1f;
    /// <summary>
    /// Energy at or below this fraction starts the energy bar blinking.
    /// </summary>
    public float hpBlinkPercent = 0.2f;
    public float hpBlinkingSpeed = 0.05f;

    //points
    private int points = 0;

    //lap
    private int currentLap = 0;
    //max laps
    private int maxLaps = 0;

    private float raceTime = 0f;
    private float raceTotalTime = 0f;
    private float bestLapTime = 0f;

    // place
    private int place = 0;
    //racers
    private int racers = 0;
    //meta timing
    private bool showTime = true;
    private bool metaTiming = false;
    /// <summary>
    /// Seconds the last lap time stays shown after setTime.
    /// </summary>
    private float metaTime = 2f;

    //speedbar animation
    private bool speedBlink = false;
    private int speedBlinkIndex = 0;
    public float speedBlinkingSpeed = 0.1f;

    //energybar animation
    private bool hpBlink = false;
    private int hpBlinkIndex = 0;


    //ammo counter
    private bool ammoState = false;


    //button sides
    private bool isButtonSides = false;
    /// <summary>
    /// Suffix of the active button set: "_C" for the center set, empty for the standard one. It
    /// starts as "_C" while Awake binds the unsuffixed set, so the first SetupButtonScheme in
    /// standard mode sees a change and rebinds.
    /// </summary>
    private string buttonsSides = "_C";

    //buttons
    public Button nitroB;
    public Button gunB;
    public Button rocketsB;
    public Button pilotB;
    /// <summary>
    /// This colour, the four button states and ammoValue record what was last applied to the
    /// current buttons, so a rebind can restore them on the other set.
    /// </summary>
    private Color pilotBcolor = Color.gray;
    public GUIText ammoTexture;
    public Button breakB;
    private string ammoValue = string.Empty;
    public Button buttonLeft;
    public Button buttonRight;

    public Button buttonLeftSide;
    public Button buttonRightSide;
    
    public AudioClip ping;
    public AudioClip pingStart;

    // button states
    private bool nitroBstate = false;
    private bool gunBstate = false;
    private bool rocketsBstate = false;
    private bool pilotBstate = false;

    //side changeable elements
    protected List<ISideChangeable> sideChangeable = new List<ISideChangeable>();

    /// <summary>
    /// Turning off GUI layout lets Unity skip OnGUI's layout pass. Every child name used below must
    /// exist, or the dictionary lookup throws.
    /// </summary>
    void Awake(){
        useGUILayout = false;

        for (int i = 0; i < transform.childCount; i++) {
            hudElements.Add(transform.GetChild(i).name, transform.GetChild(i));            
        }
        // Texture sizes are copied from the insets once, so changing an inset's size later does
        // not resize the drawn textures.
        sTexRect.width = speedPixelInset.width;
        sTexRect.height = speedPixelInset.height;
        eTexRect.width = energyPixelInset.width;
        eTexRect.height = energyPixelInset.height;        

        //find sides elements
        pilotB = getHudElements()["1SLOT_ANIMATION"].Find("AUTOPILOT_BUTTON").GetComponent<Button>();
        nitroB = getHudElements()["2SLOT_ANIMATION"].Find("NITRO_BUTTON").GetComponent<Button>();
        gunB = getHudElements()["3SLOT_ANIMATION"].Find("GUN_BUTTON").GetComponent<Button>();
        rocketsB = getHudElements()["3SLOT_ANIMATION"].Find("ROCKETS_BUTTON").GetComponent<Button>();
        ammoTexture = getHudElements()["3SLOT_ANIMATION"].Find("AMMO_TEXT").guiText;
        buttonLeft = getHudElements()["STEERING_ARROWS"].Find("LEFT").GetComponent<Button>();
        buttonRight = getHudElements()["STEERING_ARROWS"].Find("RIGHT").GetComponent<Button>();

        buttonLeftSide = getHudElements()["CENTER_ARROWS"].Find("LEFT").GetComponent<Button>();
        buttonRightSide = getHudElements()["CENTER_ARROWS"].Find("RIGHT").GetComponent<Button>();

        breakB = getHudElements()["BREAK"].Find("BREAK_BUTTON").GetComponent<Button>();

        //find side changeables
        sideChangeable.AddRange(GetComponentsInChildren<LeftRightHUDText>());
        sideChangeable.AddRange(GetComponentsInChildren<LeftRightHUDTexture>());

        // Makes this HUD the observer that the options button reports to.
        optionsButton.GetComponent<Button>().observer = this;
    }
    
    /// <summary>
    /// The button scheme is built only when a race with a player exists. The coroutines are
    /// restarted here because deactivating the GameObject stops them, and the final lap label, meta
    /// timing and green light are reset for a fresh display.
    /// </summary>
    private void OnEnable() {
       
        if (Race.Instance && Race.Instance.Player) {
            CheckForButtonsSides();
            SetupButtonScheme();
        }
        StartCoroutine(drawing());
        StartCoroutine(timing());
        finalLap.enabled = false;
        metaTiming = false;
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = false;
	}
	
	/// <summary>
	/// Removes the steering handlers SetupButtonScheme adds on each enable, so repeated enables do
	/// not stack them; removing a handler that was never added does nothing.
	/// </summary>
	private void OnDisable() {
        if (buttonLeft != null && Race.Instance != null && Race.Instance.Player) {
            buttonLeft.buttonListener -= Race.Instance.Player.MoveAttr.buttons.LeftButton;
            buttonRight.buttonListener -= Race.Instance.Player.MoveAttr.buttons.RightButton;
            buttonLeftSide.buttonListener -= Race.Instance.Player.MoveAttr.buttons.LeftButton;
            buttonRightSide.buttonListener -= Race.Instance.Player.MoveAttr.buttons.RightButton;
        }
	}

    /// <summary>
    /// Rebinds the action buttons when the side mode changed or any button lacks an observer. After
    /// Awake the observers are unset, so the first call always rebinds, for example to the
    /// unsuffixed set in standard mode.
    /// </summary>
    private void SetupButtonScheme() {
        bool switchedButtonSide = false;
        bool needToChangeObserver = false;
        if (nitroB.observer == null 
            || pilotB.observer == null 
            || gunB.observer == null 
            || rocketsB.observer == null 
            || breakB == null) {            
            needToChangeObserver = true;
        }
        // The previous suffix is compared before being overwritten, to detect a switch between the
        // standard and "_C" sets.
        if (!isButtonSides) {
            if (buttonsSides != string.Empty) {
                switchedButtonSide = true;                
            }
            buttonsSides = string.Empty;
            ShowStandardButtons(true);
        } else {
            if(buttonsSides != "_C"){
                switchedButtonSide = true;
            }
            buttonsSides = "_C";
            ShowStandardButtons(false);
        }
        if (switchedButtonSide || needToChangeObserver) {
            pilotB = getHudElements()["1SLOT_ANIMATION" + buttonsSides].Find("AUTOPILOT_BUTTON").GetComponent<Button>();
            nitroB = getHudElements()["2SLOT_ANIMATION" + buttonsSides].Find("NITRO_BUTTON").GetComponent<Button>();
            gunB = getHudElements()["3SLOT_ANIMATION" + buttonsSides].Find("GUN_BUTTON").GetComponent<Button>();
            rocketsB = getHudElements()["3SLOT_ANIMATION" + buttonsSides].Find("ROCKETS_BUTTON").GetComponent<Button>();
            ammoTexture = getHudElements()["3SLOT_ANIMATION" + buttonsSides].Find("AMMO_TEXT").guiText;
            breakB = getHudElements()["BREAK" + buttonsSides].Find("BREAK_BUTTON").GetComponent<Button>();

            // The fresh set gets the player's subsystems as observers; the gun and rocket buttons
            // share the weapon observer.
            nitroB.observer = Race.Instance.Player.NitroAttr;
            gunB.observer = Race.Instance.Player.WeaponAttr;
            rocketsB.observer = Race.Instance.Player.WeaponAttr;
            pilotB.observer = Race.Instance.Player.AutoAttr;
            breakB.observer = Race.Instance.Player.MoveAttr;

            // The other set's elements received the earlier updates, so cached states and ammo
            // text are copied onto the newly bound ones.
            ammoTexture.enabled = ammoState;
            ammoTexture.text = ammoValue;

            pilotB.Element.enabled = pilotBstate;
            ((GUITexture)pilotB.Element).color = pilotBcolor;
            nitroB.Element.enabled = nitroBstate;
            gunB.Element.enabled = gunBstate;
            rocketsB.Element.enabled = rocketsBstate;
            // The brake button is shown regardless of cached state.
            breakB.Element.enabled = true;
        }
        // Steering arrows appear only for control names containing "buttons": center arrows for
        // the side layout, the standard arrows otherwise, and neither for other schemes.
        if (MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].name.Contains("buttons")) {
            buttonLeft.buttonListener += Race.Instance.Player.MoveAttr.buttons.LeftButton;
            buttonRight.buttonListener += Race.Instance.Player.MoveAttr.buttons.RightButton;
            buttonLeftSide.buttonListener += Race.Instance.Player.MoveAttr.buttons.LeftButton;
            buttonRightSide.buttonListener += Race.Instance.Player.MoveAttr.buttons.RightButton;

            if (isButtonSides)
            {
                getHudElements()["CENTER_ARROWS"].gameObject.SetActiveRecursively(true);
                getHudElements()["STEERING_ARROWS"].gameObject.SetActiveRecursively(false);
            }
            else
            {
                getHudElements()["CENTER_ARROWS"].gameObject.SetActiveRecursively(false);
                getHudElements()["STEERING_ARROWS"].gameObject.SetActiveRecursively(true);
            }
        } else {
            getHudElements()["CENTER_ARROWS"].gameObject.SetActiveRecursively(false);
            getHudElements()["STEERING_ARROWS"].gameObject.SetActiveRecursively(false);
        }
    }

    private void CheckForButtonsSides() {
        // Only the exact name "buttonssides" selects the side layout; other names containing
        // "buttons" still get standard buttons with arrows.
        if (MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex].name != "buttonssides")
        {
            isButtonSides = false;
        }
        else {
            isButtonSides = true;
        }
    }

    /// <summary>
    /// Toggles the two sets opposite each other, so only one set of slot and brake buttons is
    /// active.
    /// </summary>
    private void ShowStandardButtons(bool show) {
        getHudElements()["1SLOT_ANIMATION"].gameObject.SetActiveRecursively(show);
        getHudElements()["2SLOT_ANIMATION"].gameObject.SetActiveRecursively(show);
        getHudElements()["3SLOT_ANIMATION"].gameObject.SetActiveRecursively(show);
        getHudElements()["BREAK"].gameObject.SetActiveRecursively(show);

        getHudElements()["1SLOT_ANIMATION_C"].gameObject.SetActiveRecursively(!show);
        getHudElements()["2SLOT_ANIMATION_C"].gameObject.SetActiveRecursively(!show);
        getHudElements()["3SLOT_ANIMATION_C"].gameObject.SetActiveRecursively(!show);
        getHudElements()["BREAK_C"].gameObject.SetActiveRecursively(!show);
    }

    /// <summary>
    /// Runs once per frame while active. Screen.width / 2 is integer division. Width scales with
    /// the percentage: a 200-pixel inset at speedPercent 0.25 gives a 50-pixel group, so OnGUI
    /// shows only the left quarter of the bar.
    /// </summary>
    IEnumerator drawing() {
        while (gameObject.active) {
            r.x = Screen.width / 2 + speedPixelInset.x;
            r.y = -speedPixelInset.height - speedPixelInset.y;
            r.width = speedPixelInset.width * speedPercent;
            r.height = speedPixelInset.height;

            r2.x = Screen.width / 2 + energyPixelInset.x;
            r2.y = -energyPixelInset.height - energyPixelInset.y;
            r2.width = energyPixelInset.width * energyPercent;
            r2.height = energyPixelInset.height;
            // Escape and Menu are polled here because this loop runs every frame.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu)) {
                start();
            }
            yield return null;
        }
    }

    /// <summary>
    /// ttime is seconds since the race started; raceTotalTime sums the lap times passed to setTime,
    /// so timer is the current lap time. For example, 190 s since start with 85 s of laps gives 105
    /// s.
    /// </summary>
    IEnumerator timing() {
        float ttime = 0.0f;
        float timer = 0.0f;

        while (gameObject.active && Race.Instance) {
            ttime = Time.timeSinceLevelLoad - Race.Instance.startTime;
            timer = ttime - raceTotalTime;
            if (isTimeMode) {
                System.TimeSpan t = System.TimeSpan.FromSeconds(timer);
                // The format is minutes:seconds:hundredths, so 65.437 s shows as "01:05:43".
                // TimeSpan.Minutes wraps at 60, so hours are not shown.
                getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds/10);
                t = System.TimeSpan.FromSeconds(ttime);
                getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10); ;
            } else {
                if (showTime) {
                    System.TimeSpan t = System.TimeSpan.FromSeconds(timer);
                    getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
                }
                // This runs after the showTime write in the same frame, so during meta timing the
                // last lap time overwrites the running timer in TIME_TEXT.
                if (metaTiming) {                                     
                    System.TimeSpan t = System.TimeSpan.FromSeconds(raceTime);
                    getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Shows the finished lap time for metaTime seconds and then calls setShowTime(false), which
    /// returns the panel to the place display rather than to its earlier state.
    /// </summary>
    IEnumerator metaTimingCoroutine() {
        metaTiming = true;
        setShowTime(metaTiming);
        yield return new WaitForSeconds(metaTime);
        metaTiming = false;
        setShowTime(metaTiming);
    }

	void OnGUI() {
		// Only the repaint and layout events draw; input events return at once.
		if (Event.current.type != EventType.repaint && Event.current.type != EventType.layout) {
			return;
		}
		
		GUI.BeginGroup(r);
		GUI.DrawTexture(sTexRect, speedBar);
        if (speedBlink) {
            // Overlays the current flash frame chosen by blinkSpeed.
            GUI.DrawTexture(sTexRect, flashBars[speedBlinkIndex]);
        }
		GUI.EndGroup();
		

		GUI.BeginGroup(r2);
		GUI.DrawTexture(eTexRect, energyBar);
        if (hpBlink) {
            GUI.DrawTexture(eTexRect, flashBars[hpBlinkIndex]);
        }
		GUI.EndGroup();
	}
	
	IEnumerator blinkSpeed() {
        while (speedBlink) {
            // Cycles through the flash frames, for example 0,1,2,0 with three frames. The loop
            // ends at the first wake-up after speedBlink is cleared.
            speedBlinkIndex = (++speedBlinkIndex) % flashBars.Length;
            yield return new WaitForSeconds(speedBlinkingSpeed);
        }
    }

	IEnumerator blinkHp() {
        while (hpBlink) {
            hpBlinkIndex = (++hpBlinkIndex) % flashBars.Length;
            yield return new WaitForSeconds(hpBlinkingSpeed);
        }
    }

	public Dictionary<string, Transform> getHudElements() {
		return hudElements;
	}

	void showTake(Texture2D icon) { 
	   	if(icon){
    	   	Animation2D anim = getHudElements()["TAKE_ANIMATION"].GetComponent<Animation2D>(); 
    	   	anim.stop();
    	   	anim.icon = icon;
    	   	anim.start();
	   	} 
    }

	void showAnimation(string animationName) {
		Transform t = null;
        if (hudElements.TryGetValue(animationName, out t)) {
            t.GetComponent<Animation2D>().start();
        }
	}

	/// <summary>
	/// A coroutine starts only on the transition into low energy. With a 0.2 threshold, 0.15 starts
	/// blinking, a later 0.1 does not start another loop, and 0.3 stops it. The coroutine starts
	/// only while the HUD is active.
	/// </summary>
	public void setEnergyPercent(float percent){
		energyPercent = percent;
		if (energyPercent <= hpBlinkPercent && !hpBlink) {
            hpBlink = true;
            if (gameObject.active) {
                StartCoroutine(blinkHp());
            }
        }
        if (energyPercent > hpBlinkPercent) {
            hpBlink = false;
        }
	}
	
	public float getEnergyPercent(){
		return energyPercent;
	}

	public void setSpeedPercent(float percent){
		// Squaring stretches the curve, so half speed draws a quarter bar. Blinking needs the
		// square to be exactly 1, which means full speed.
		speedPercent = percent*percent;
		if (speedPercent == 1f && !speedBlink) {
            speedBlink = true;
            if (gameObject.active) {
                StartCoroutine(blinkSpeed());
            }
        }
        if (speedPercent < 1f) {
            speedBlink = false;
        }
	}
	
	public float getSpeedPercent(){
		return speedPercent;
	}

	public void setPoints(int points){
		this.points = points;
		// Pads to five digits, so 42 shows as "00042".
		getHudElements()["POINTS_ANIMATION"].Find("POINTS_TEXT").guiText.text = string.Format("{0:00000}", points);
		showAnimation("POINTS_ANIMATION");
	}
	
	public int getPoints(){
		return points;
	}

	public void setCurrentLap(int lap){
		currentLap = lap;
		if (maxLaps > 0) {
            // Shows "3/5" once a lap count is known; otherwise just "3".
            getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString() + "/" + maxLaps.ToString();
        } else { 
        	getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString();
        }
        showAnimation("LAP_ANIMATION");
	}
	
	public int getCurrentLap(){
		return currentLap;
	}
	
	public void setMaxLap(int lap){
		maxLaps = lap;
        // Only updates the text, without replaying the lap animation.
        if (maxLaps > 0) {
            getHudElements()["LAP_ANIMATION"].Find("LAP_TEXT").guiText.text = currentLap.ToString() + "/" + maxLaps.ToString();
        }
	}
	
	public int getMaxLap(){
		return maxLaps;
	}

	/// <summary>
	/// The time passed in is one lap's time; adding it to the total restarts the lap timer in
	/// timing() at zero while that time is shown.
	/// </summary>
	public void setTime(float time){
		raceTime = time;
		raceTotalTime += time;
		StartCoroutine(metaTimingCoroutine());
	}
	
	public float getTime(){
		return raceTime;
	}
	
	/// <summary>
	/// Replaces the accumulated total, which shifts the lap timer that timing() derives from it.
	/// </summary>
	public void setTotalTime(float time){
		raceTotalTime = time;
	}
	
	public float getTotalTime(){
		return raceTotalTime;
	}
	
	public void setBestLapTime(float time){
		bestLapTime = time;
	}
	
	public float getBestLapTime(){
	    return bestLapTime;
	}

	public void setPlace(int place){
		this.place = place;
		// In time trial mode the place is only stored, because its text is hidden there.
		if (!isTimeMode) {
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.text = place.ToString() + "/" + racers.ToString();
            showAnimation("TIME_ANIMATION");
        }
	}
	
	public int getPlace(){
		return place;
	}
	
	public void setRacersCount(int racers){
		this.racers = racers;
		if (!isTimeMode) {
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.text = place.ToString() + "/" + racers.ToString();
		}
	}
	
	public int getRacersCount(){
		return racers;
	}

	public void showTake(int index){
		// Indexes past the end of icons are ignored.
		if(icons.Length > index ){
    	    showTake(icons[index]);
    	}	
	}

	/// <summary>
	/// Gray marks autopilot as available to turn on, and enableDeactivateAutopilot uses white for
	/// the turn-off state. The colour and state are cached so a rebind keeps them.
	/// </summary>
	public void enableAutopilot(bool enable) {        
        ((GUITexture)pilotB.Element).color = Color.gray;
        pilotBcolor = Color.gray;
        pilotB.Element.enabled = enable;
        pilotBstate = enable;
        if (enable) {
            // The suffix targets the slot animation of whichever button set is active.
            showAnimation("1SLOT_ANIMATION"+buttonsSides);
        }
    }

	public void enableDeactivateAutopilot(bool enable) {
        pilotB.Element.enabled = enable;
        pilotBstate = enable;
        ((GUITexture)pilotB.Element).color = Color.white;
        pilotBcolor = Color.white;
        if (enable) {
            showAnimation("1SLOT_ANIMATION"+buttonsSides);
        }
    }

    /// <summary>
    /// The gun and rocket buttons share slot 3, and enabling either replays that slot's animation.
    /// </summary>
    public void enableMachinegun(bool enable) {
        gunB.Element.enabled = enable;
        gunBstate = enable;
        if (enable) {
            showAnimation("3SLOT_ANIMATION"+buttonsSides);
        }
    }

    public void enableRocketLauncher(bool enable) {
        rocketsB.Element.enabled = enable;
        rocketsBstate = enable;
        if (enable) {
            showAnimation("3SLOT_ANIMATION"+buttonsSides);
        }
    }

    public void enableNitro(bool enable) {
        nitroB.Element.enabled = enable;
        nitroBstate = enable;
        if (enable) {
            showAnimation("2SLOT_ANIMATION"+buttonsSides);
        }
    }

    public void show(){
    	gameObject.SetActiveRecursively(true);
    }

    public void hide(){
    	gameObject.SetActiveRecursively(false);
    }

    public bool isTimeShowed() {
        return showTime;
    }

    /// <summary>
    /// Time trial swaps the place and time pair for the lap time and race time labels. The later
    /// setShowTime(false) only stores the flag in this mode.
    /// </summary>
    public void setTimeTrialMode(bool timeMode) {
        isTimeMode = timeMode;
        if (isTimeMode) {
            getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME").guiText.enabled = true;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.enabled = true;
        } else {
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("LAP_TIME_TEXT").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME").guiText.enabled = false;
            getHudElements()["TIME_ANIMATION"].Find("RACE_TIME_TEXT").guiText.enabled = false;
        }
        setShowTime(false);
    }

    public bool isTimeTrialMode() {
        return isTimeMode;
    }

    /// <summary>
    /// Outside time trial, the time icon and text show while showTime or meta timing is on;
    /// otherwise the place icon and text show.
    /// </summary>
    public void setShowTime(bool showTime) {
        this.showTime = showTime;
        if (!isTimeMode) {
            if (this.showTime || metaTiming) {
                getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = true;
            } else {
                getHudElements()["TIME_ANIMATION"].Find("PLACE_ICON").guiTexture.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("TIME_ICON").guiTexture.enabled = false;
                getHudElements()["TIME_ANIMATION"].Find("PLACE_TEXT").guiText.enabled = true;
                getHudElements()["TIME_ANIMATION"].Find("TIME_TEXT").guiText.enabled = false;
            }
        }
        
    }

    /// <summary>
    /// Shows the START_RACE child "4" for the given number of seconds.
    /// </summary>
    public void showLastLight(float time) {
        StartCoroutine(greenLightCoroutine(time));
    }

    /// <summary>
    /// Skipped when no final lap element is assigned; the label hides after finalLapTimeInfo
    /// seconds.
    /// </summary>
    public void finalLapInfo() {
    	if(finalLap){
        	finalLap.enabled = true;
        	StartCoroutine(finalLapCoroutine());
        }
    }

    /// <summary>
    /// A positive count shows and caches the number. Zero or less hides the counter and leaves the
    /// last cached text in place.
    /// </summary>
    public void ammoCounter(int ammo) {  
        if (ammo > 0) {
            if (!ammoTexture.guiText.enabled) {
                ammoTexture.guiText.enabled = true;
                ammoState = true;
            }
            ammoTexture.text = ammo.ToString();
            ammoValue = ammo.ToString();
        } else {
            ammoTexture.guiText.enabled = false;
            ammoState = false;
           
        }
    }

    /// <summary>
    /// Losing focus opens the quick menu, the same action as Escape.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
            start();            
        }
    }

	/// <summary>
	/// Returns a new array, so callers cannot change the internal list.
	/// </summary>
	public ISideChangeable[] getSideChangeable() {
        return sideChangeable.ToArray();
    }
	
    IEnumerator finalLapCoroutine() {
        yield return new WaitForSeconds(finalLapTimeInfo);
        finalLap.enabled = false;
    }

    IEnumerator greenLightCoroutine(float time) {
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = true;
        yield return new WaitForSeconds(time);
        getHudElements()["START_RACE"].Find("4").guiTexture.enabled = false;
    }

	/// <summary>
	/// Does nothing when no ResolutionManager instance exists.
	/// </summary>
	public void start(){
		if(ResolutionManager._instance != null){
			ResolutionManager._instance.getQuickMenu().show();
		}
	}

	public void stop(){}
}
