/*
 * Debug overlay for tuning a race while it runs. A Console button in the bottom-left corner
 * toggles the panel and pauses time while it is open. The Player, Camera and Difficult buttons
 * pick which submenu OnGUI draws. Each submenu reads live values from the player ship, its chase
 * camera script or the current difficulty level and passes them through createBox. It then writes
 * the result straight back, so edits take effect immediately. Update fills the player and camera
 * references from Race.Instance when both are missing.
 */
using UnityEngine;

public class Console : MonoBehaviour {
    
    private bool showConsole = false;
    
    private int showMenuConsole = 0;
    
    public WipeoutCamera camScript;
    
    public IShip player;
   
    private void Awake() {
        base.useGUILayout = true;
        Debug.Log("CYCLONE");
    }
    
    private void Update() {
        // Refetches only when both references are null; Race.Instance must already have a player,
        // because its transform is used without a check.
        if(!player && !camScript) {
            player = Race.Instance.Player;
            camScript = Race.Instance.Player.transform.GetComponentInChildren<WipeoutCamera>();
        }
    }
    
    private void OnGUI() {
        
        GUI.skin.font = null;

        if(GUI.Button (new Rect(0f, Screen.height - 20, 80f,20f), "Console")) {
            showConsole = !showConsole;
            
            // Closing resumes time at 1; opening freezes it and sets the submenu to -1, so nothing
            // is drawn until a button is chosen.
            if(!showConsole) {
                Time.timeScale = 1;
            }
            else {
                Time.timeScale = 0;
                showMenuConsole = -1;
            }
        }
        
        // All submenus are called on every pass, and each checks showConsole and its own index, so
        // at most one panel draws.
        showMenu();
        showPlayerMenu();
        showCameraMenu();
        showDiffLevelMenu();
    }
    
    
    private void showMenu() {
        if(showConsole) {
            GUILayout.BeginArea(new Rect(100f, Screen.height - 100, 100f, 100f));
                GUILayout.BeginVertical();
                    if(GUILayout.Button ("Player")) {
                        showMenuConsole = 0;
                    }
                    
                    if(GUILayout.Button ("Camera")) {
                        showMenuConsole = 1;
                    }
                    
                    if(GUILayout.Button ("Difficult")) {
                        showMenuConsole = 2;
                    }
                GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        
    }
    
    private void showPlayerMenu() {
        // The hover force and FovTime lines cast the player to Ship, so the Player and Camera
        // panels require the player to be a Ship.
        if(showConsole && showMenuConsole == 0 && player) {
            GUILayout.BeginArea(new Rect(220f, Screen.height - 450, 200f, 450f));
                GUILayout.BeginVertical();
                player.maxSpeed = createBox("Ship Speed: ", player.maxSpeed, 0f, 100f, 1);
                player.acceleration = createBox("Ship Acceleration: ", player.acceleration, 0.05f, 1f, 0.05f);
                player.jumpForceMultiplier = createBox("Jump Force Multiplier: ", player.jumpForceMultiplier, 0f, 5f, 0.1f);
                ((Ship)player).heightForceMultiplier = createBox("Hover Force Multiplier: ", ((Ship)player).heightForceMultiplier, 0f, 100f, 1f);
                player.rotation = createBox("Rotation Speed: ", player.rotation, 0f, 200f, 1f);
                GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
    
    private void showCameraMenu() {
        if(showConsole && showMenuConsole == 1 && camScript && player) {
            GUILayout.BeginArea(new Rect(220f, Screen.height - 400, 200f, 400f));
                GUILayout.BeginVertical();
                camScript.cameraRotationToGroundTime = createBox("Rotate To Track Speed: ", camScript.cameraRotationToGroundTime, 0f, 10f, 0.1f);
                camScript.cameraRotationTime = createBox("Rotate To Ship Speed: ", camScript.cameraRotationTime, 0f, 10f, 0.1f);
                
                // normalCam is a struct held in a field, so writing through camScript.normalCam
                // changes the camera script's own value in place.
                float m_camDistance = createBox("Camera Distance: ", camScript.normalCam.relativePosition.z, 0f, 25f, 1f);
                camScript.normalCam.relativePosition.z = m_camDistance;
                
                float m_camHeight = createBox("Camera Height: ", camScript.normalCam.relativePosition.y, 0f, 25f, 1f);
                camScript.normalCam.relativePosition.y = m_camHeight;
                
                player.NitroAttr.FOV = createBox("Nitro FOV: ", player.NitroAttr.FOV, 1f, 179f, 1f);
                ((Ship)player).FovTime = createBox("FOV Speed: ", ((Ship)player).FovTime, 0f, 10f, 0.25f);
                
                AccelerationTrigger.FOV = createBox("SpeedUp FOV: ", AccelerationTrigger.FOV, 1f, 179f, 1f);
                GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
    
    private void showDiffLevelMenu() {
        if(showConsole && showMenuConsole == 2 && camScript && player) {
            GUILayout.BeginArea(new Rect(220f, Screen.height - 400, 200f, 400f));
            GUILayout.BeginVertical();
                // The edited level is pushed to every IDiffSwitchable in the race on each OnGUI
                // call, not only when a value changes.
                DifficultLevel diff = MenuModel.Instance.difficultModel.getCurrentDifficultLevel();
                diff.damageMultiplier = createBox("Player Damage Multiplier: ", diff.damageMultiplier, 0.1f, 2f, 0.1f);
                diff.decreaseSpeedMultipier = createBox("AI Decrease Speed Multiplier: ", diff.decreaseSpeedMultipier, 0.005f, 0.1f, 0.005f);
                diff.increaseSpeedMultipier = createBox("AI Increase Speed Multiplier: ", diff.increaseSpeedMultipier, 0.005f, 0.1f, 0.005f);
                
                foreach(IDiffSwitchable diffs in Race.Instance.diffs) {
                        diffs.setDifficultLevel(diff);
                }
            GUILayout.EndVertical();
                GUILayout.EndArea();
        }
    }    
    
    /// <summary>
    /// Draws a label with the current value, a minus button, a slider and a plus button, then
    /// returns the new value clamped to min..max. A button reports its click during the GUI event
    /// in which it happens. Acceleration 0.95 with step 0.05 and max 1 becomes 1 after one plus
    /// press; a second press gives 1.05, which is clamped back to 1.
    /// </summary>
    private float createBox(string text, float initValue, float min=0, float max=100, float step=1) {
        GUILayout.Box(text+initValue.ToString());
        GUILayout.BeginHorizontal();
        if(GUILayout.Button ("-")) {
            initValue -= step;
        }
        initValue = GUILayout.HorizontalSlider(initValue, min, max);
        if(GUILayout.Button ("+")) {
            initValue += step; 
        }
        initValue = Mathf.Clamp(initValue, min, max);
        GUILayout.EndHorizontal();
        return initValue;
    }
}
