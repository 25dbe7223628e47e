/*
 * Four IControl implementations turn different inputs into a steering value from turning() and a
 * brake flag from breaking(). The inputs are device tilt, on-screen ScreenButtons, an on-screen
 * Joystick and the keyboard. The three touch schemes brake while any touch lies in a central
 * rectangle fixed at construction. activate() enables or disables the on-screen control where
 * there is one.
 */
using UnityEngine;

public class Accelerometer : IControl {
    
    private float sensitivity; 
    
    private float turn;
    
    private Rect touchRect;
    
    public Accelerometer() {
        // Middle half of the width and middle third of the height, taken when the object is built:
        // on 1280x720 that is x 320 to 960 and y 240 to 480.
        touchRect = new Rect(Screen.width/4, Screen.height/3, Screen.width/2, Screen.height/3);
    }
    
    public float turning() {
        // With stored sensitivity 2 (set as 1), a y tilt of 0.3 gives 0.6, and 0.6 gives 1.2,
        // which is clamped to 1.
        turn = Mathf.Clamp(Input.acceleration.y * sensitivity, -1f, 1f);
        // The sign is flipped in LandscapeLeft.
        if(Screen.orientation == ScreenOrientation.LandscapeLeft) {
            turn = turn * (-1);
        }

        return turn;
    }
    
    public float Sensitivity {
        get {
            return sensitivity;
        }
        set {
            // Stored doubled, so the getter returns twice what was set.
            sensitivity = value*2f;
        }
    }
    public bool breaking() {
        if(Input.touches.Length > 0) {    
            foreach(Touch touch in Input.touches) {
                if(touchRect.Contains(touch.position)) {
                    return true;
                }
            }
        }
        
        return false;
    }
    public void activate(bool activate) {}
}

public class Buttons : IControl {

    private ScreenButtons buttons;
    
    private Rect touchRect;
    
    public Buttons(ScreenButtons _buttons) {
        buttons = _buttons;
        touchRect = new Rect(Screen.width/4, Screen.height/3, Screen.width/2, Screen.height/3);
    }
    
    public float turning() {
        return buttons.getInput();
    }
    
    public float Sensitivity {
        get {
            return buttons.sensitivity;
        }
        set {
            buttons.sensitivity = value;
        }
    }
    public bool breaking() {
        if(Input.touches.Length > 0) {    
            foreach(Touch touch in Input.touches) {
                if(touchRect.Contains(touch.position)) {
                    return true;
                }
            }
        }
        
        return false;
    }
    public void activate(bool activate) {
        buttons.enabled = activate;
    }
}

public class Joy : IControl {
    private Joystick joystick;
    
    private Rect touchRect;
    
    public Joy(Joystick joystick) {
        this.joystick = joystick;
        touchRect = new Rect(Screen.width/4, Screen.height/3, Screen.width/2, Screen.height/3);
    }
    
    public float turning() {
        return joystick.getInput().x;
    }
    
    public float Sensitivity {
        get {
            return joystick.sensitivity;
        }
        set {
            joystick.sensitivity = value;
            joystick.adjustDefaultRect();
        }
        
    }
    
    public bool breaking() {
        if(Input.touches.Length > 0) {    
            foreach(Touch touch in Input.touches) {
                if(touchRect.Contains(touch.position)) {
                    return true;
                }
            }
        }
        
        return false;
    }
    public void activate(bool activate) {
        joystick.CanBeUsed = activate;
    }
}

public class Keyboard : IControl {
    
    public Keyboard() {
         
    }
    
    public float turning() {
        // Reads Unity's Horizontal axis; Sensitivity is fixed at 1 and setting it does nothing.
        return Input.GetAxis("Horizontal");
   
    }
    
    public float Sensitivity {
        get {
            return 1.0f;
        }
        set {
            
        }
    }
    
    public bool breaking() {
        return Input.GetKey(KeyCode.Space);
    }
    
    public void activate(bool activate) {}
}
