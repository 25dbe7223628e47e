/*
 * Chase camera for a ship. Each LateUpdate eases the main camera toward a point behind and above
 * this transform and aims it at a point ahead, with the up vector easing toward the ground's
 * normal. A coroutine finds that normal every frame by casting down onto layer 10. Awake
 * overwrites normalCam with fixed offsets and needs CameraControl.mainCamera to be set already.
 */
using UnityEngine;
using System.Collections;

public class WipeoutCamera : MonoBehaviour {
    
    [System.Serializable]
    public struct FOV {
        public Vector3 relativeLookAt;
        public Vector3 relativePosition;
        
        public static FOV Lerp(FOV fromF, FOV to, float time) {
            FOV newFOV;
            newFOV.relativeLookAt = Vector3.Lerp(fromF.relativeLookAt, to.relativeLookAt, time);
            newFOV.relativePosition = Vector3.Lerp(fromF.relativePosition, to.relativePosition, time);
            return newFOV;
        }
    }
    
    public FOV normalCam;
    
    public float cameraRotationTime = 5f;
    
    public float cameraRotationToGroundTime = 3f;
    
    public IShip shipScript;
    
    private Vector3 direction;
    private Vector3 cameraUp = Vector3.zero;
    private Vector3 camUp;
    private Transform cam;
    private Vector3 lookAtCam = Vector3.zero;
    
    private void Awake() {
        base.useGUILayout = false;
        normalCam.relativeLookAt = new Vector3(0f, 1f, 4f);
        normalCam.relativePosition = new Vector3(0, 1.6f, 3.5f);
        direction = -transform.forward * normalCam.relativePosition.z + transform.up * normalCam.relativePosition.y;
        cameraUp = Vector3.up;
        cam = CameraControl.mainCamera.transform;
        camUp = cam.up;
        StartCoroutine(upingCam());
    }
    
    private IEnumerator upingCam() {
        while(true) {
                int layerMask = 1<<10;
                RaycastHit hit;
                // The ray starts at the look-at point, 1 up and 4 ahead in local space, and
                // reaches at most 50 units; on a miss the last normal is kept.
                if (Physics.Raycast(transform.TransformPoint(normalCam.relativeLookAt), Vector3.down, out hit, 50.0f, layerMask)) {
                    camUp = hit.normal;
                }
            yield return null;
        }
    }
    
	private void LateUpdate () {
        
        // The lerp factor is rate times frame time: a rate of 5 at 60 fps closes about 8% of the
        // remaining gap per frame.
        direction = Vector3.Lerp(direction, -transform.forward * normalCam.relativePosition.z + transform.up * normalCam.relativePosition.y,  cameraRotationTime * Time.deltaTime);
        cam.position = transform.position + direction;
        cameraUp = Vector3.Lerp(cameraUp, camUp, cameraRotationToGroundTime * Time.deltaTime);
        lookAtCam = transform.TransformPoint(normalCam.relativeLookAt);
        
        cam.LookAt(lookAtCam, cameraUp);
        
	}
    
}
