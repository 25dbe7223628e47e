/*
 * Drives a camera rig that renders either normally or as side-by-side stereo. Awake captures the
 * scene's main camera and its first two children's audio sources into statics shared by every
 * instance. switchMode rebuilds the pair of eye cameras from cameraPrefab and updateCamera offsets
 * and aims them, while setupCamera turns the rig on or off. Update pushes the shared static fov to
 * each camera every frame and keeps the skybox under the camera.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    
    public static CameraMode mode;
    
    public Camera cameraPrefab;
   
    private Camera leftCamera;
    
    private Camera rightCamera;
    
    public static Camera mainCamera;
    
    public static AudioSource subAudio1;
    
    public static AudioSource subAudio2;
    
    public Transform skybox;
    
    public float eyeDistance = 0.5f;
    
    public float focalDistance = 18;
        
    private Transform myTransform;
    
    private Vector3 pos = Vector3.zero;
    
    
    protected static float fov = 60;
    
	// Use this for initialization
	void Awake () {
        // Only the first instance to wake fills the statics; the main camera needs at least two
        // child transforms for GetChild to succeed.
        if(!mainCamera) {
            mainCamera =  Camera.mainCamera;
            subAudio1 =  mainCamera.transform.GetChild(0).audio;
            subAudio2 =  mainCamera.transform.GetChild(1).audio;
        }
        
        myTransform = transform;
        if(skybox) {
            // A skybox with x scale 1000 gives a far plane of 1001, just past its edge.
            myTransform.camera.farClipPlane = skybox.localScale.x + 1;
        }
        
	}
    
    public static float Fov {
        get {
            return fov;
        }
        set {
            fov = value;
        }
    }
    
    public void switchMode(CameraMode mode) {
        if(leftCamera) {
            Destroy(leftCamera.gameObject);
        }
        if(rightCamera) {
            Destroy(rightCamera.gameObject);
        }
        switch(mode) {
            // Each eye gets half the screen width, the left starting at x 0 and the right at x
            // 0.5; this object's camera is then disabled so only the pair renders.
            case CameraMode.SBS3D_VP:
                leftCamera = createCamera("Left Camera", new Rect(0.0f, 0.0f, 0.5f, 1.5f));
                leftCamera.enabled = true;
                
                rightCamera = createCamera("Right Camera", new Rect(0.5f, 0.0f, 0.5f, 1.5f));
                rightCamera.enabled = true;
                
                camera.enabled = false;
            break;
            case CameraMode.Default:
            default :
                camera.enabled = true;
            break;
        }
        updateCamera();
    }
    
    private Camera createCamera(string camera_name, Rect camera_rect) {
        // Settings are copied from this object's camera, and the copy is returned disabled so the
        // caller decides when it renders.
        Camera newCam = Instantiate(cameraPrefab) as Camera;
        newCam.name = camera_name;
        newCam.transform.parent = transform;
        newCam.enabled = true;
        newCam.rect = camera_rect;
        newCam.fieldOfView = camera.fieldOfView;
        newCam.farClipPlane = camera.farClipPlane;
        newCam.nearClipPlane = camera.nearClipPlane;
        newCam.clearFlags = camera.clearFlags;
        newCam.enabled = false;
        return newCam;
    }
    
    private void Update() {
        
        if(camera) {
            camera.fieldOfView = fov;
        }
        if(leftCamera) {
            leftCamera.fieldOfView = fov;
        }
        if(rightCamera) {
            rightCamera.fieldOfView = fov;
        }
        
        if(skybox) {
            pos = myTransform.position;
            // The skybox follows the camera in x and z but keeps its own height.
            pos.y = skybox.position.y;
            skybox.transform.position = pos;  
        }
        
    }
    
    private void updateCamera() {
        // Reads the static mode field, not switchMode's argument, so eye offsets are set only when
        // that field selects stereo.
        if(mode == CameraMode.Default) {
            return;
        }
        Vector3 cam_pos = Vector3.zero;
        // Both eyes aim at one point focalDistance ahead: with eyeDistance 0.5 and focalDistance
        // 18, two cameras 1 unit apart converge 18 units in front.
        Vector3 look_at = transform.position + transform.forward * focalDistance;
        
        cam_pos.x = -eyeDistance;
        leftCamera.transform.localPosition = cam_pos;
        leftCamera.transform.LookAt(look_at, transform.up);
        
        cam_pos.x = eyeDistance;
        rightCamera.transform.localPosition = cam_pos;
        rightCamera.transform.LookAt(look_at, transform.up);
        
        
    }
    public void setupCamera(bool show) {
        // Showing re-applies the shared static mode; hiding disables this camera and any eye
        // cameras without destroying them.
        if(show) {
            switchMode(mode);
        }
        else {
            camera.enabled = show; 
            if(leftCamera) {
                leftCamera.enabled = show;
            }
            
            if(rightCamera) {
                rightCamera.enabled = show;
            }
        }
    }

}
