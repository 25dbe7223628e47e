/*
 * Plays a cutscene made of animation clips in order and shows timed GUITexture labels during it.
 * Awake registers each clip on the Animation component under its uniqueName, either whole or cut
 * to a frame range, and hides all labels. playAnimation hands the display to this object's
 * CameraControl, hides the main one and steps through the clips. startRaceEvent hands the display
 * back and starts the race.
 */
using UnityEngine;
using System.Collections;

public class DirectorTool : MonoBehaviour {
    
    [System.Serializable]
    public class Clip {
        public AnimationClip animation;
        public int frameStart;
        public int frameStop;
        public bool fullAnim;
        public bool skipable = true;
        public string uniqueName;
    }
    
    [System.Serializable]
    public class Label {
        public GUITexture label;
        public float time;
    }
    
    public System.Collections.Generic.List<Clip> animations = new System.Collections.Generic.List<Clip>();
    
    public System.Collections.Generic.List<Label> labels = new System.Collections.Generic.List<Label>();
    
    private void Awake() {
        base.useGUILayout = false;
       
        foreach(Clip clip in animations) {
            if(clip.fullAnim) {
                animation.AddClip(clip.animation, clip.uniqueName);
            }
            else {
                animation.AddClip(clip.animation, clip.uniqueName, clip.frameStart, clip.frameStop);
            }
            
        }
        
        foreach(Label label in labels) {
            label.label.enabled = false;
        }
        
        if(camera != null) {
            gameObject.AddComponent(typeof(MobileBloom));
        }
    }
    
    public void playAnimation() {
        camera.GetComponent<CameraControl>().setupCamera(true);
        CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(false);
        StartCoroutine(playAnimationCoroutine());
    }
    
    public void startRaceEvent() {
        CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(true);
        camera.GetComponent<CameraControl>().setupCamera(false);
        Race.Instance.startRace();
    }
    
    public void parentToPlayer() {
        transform.parent = Race.Instance.Player.shipViewer;
    }
    
    public void resetPosition() {
        transform.parent = null;
    }
    
    public void normalSpeedEvent() {
        Time.timeScale = 1;
        // fixedDeltaTime follows timeScale, giving 0.02 at normal speed.
        Time.fixedDeltaTime = 0.02f*Time.timeScale;
    }
    
    public void showLabelEvent(int index) {
        StartCoroutine(showLabelCoroutine(index));
    }
    
    private IEnumerator playAnimationCoroutine() {
        foreach(Clip clip in animations) {
            animation.Play(clip.uniqueName);
    	    // Each clip waits for its own end, or a left click if skipable, before the next Play
    	    // takes over.
    	    yield return StartCoroutine(waitForAnimation(clip.skipable));
        }
    }
    
    private IEnumerator waitForAnimation(bool skipable) {
        // Loops while the clip plays, leaving early on a left click only when skipable; all labels
        // are hidden afterward, whichever way the wait ended.
        while(animation.isPlaying && (!skipable || !Input.GetMouseButtonDown(0))) {
            yield return null;
        }
        foreach(Label l in labels) {
            l.label.enabled = false;
        }
    }
    
    private IEnumerator showLabelCoroutine(int index) {
        labels[index].label.enabled = true;
        
        // The audio plays only if the label has an AudioSource and a MusicManager exists; the
        // label then stays visible for its time in seconds, which WaitForSeconds scales by
        // Time.timeScale.
        if(labels[index].label.audio && MusicManager.Instance) {
            MusicManager.Instance.playInterrupted(labels[index].label.audio.clip);
        }
        yield return new WaitForSeconds(labels[index].time);
        labels[index].label.enabled = false;
    }
    
    public void free() {
        foreach(Label label in labels) {
            Destroy(label.label.gameObject);
        }
        Destroy(gameObject);
    }
}
