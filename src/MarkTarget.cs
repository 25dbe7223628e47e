/*
 * Switches a ship between a distance-gated mark and a full target object. enable shows the mark,
 * hides the target and starts flashEffect. Until disable is called, flashEffect shows the mark and
 * healthBar only while the camera is between distance and longDistance, and keeps the mark hidden
 * while the target is active. showTarget swaps the mark for the target and plays a pooled sound.
 */
using UnityEngine;
using System.Collections;

public class MarkTarget : MonoBehaviour, ITargetView{
	public GameObject target;
	
	public Renderer mark = null;
	
	public Renderer healthBar = null;
	
	protected bool disabled = false;
		
	public float distance = 10;
	public float longDistance = 100;
	
	public float timePerOffset = 0.01f;

    public int soundIndex = 12;
	
	void Start () {
		enable();
		
		if(LodManager.Instance){
			longDistance = LodManager.Instance.TargetDistance;
		}
	}
	
	public void showTarget(bool show){
		// Dont show target if it disabled
		if(!disabled){
			// The mark and the target are always set to opposite visibility.
			mark.enabled = !show;
			target.SetActiveRecursively(show);
			
			if(show && MusicManager.Instance){
                MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[soundIndex]);
			}
		}
	}
	
	public void disable(){
		mark.enabled = false;
		target.SetActiveRecursively(false);
		disabled = true;
	}
	
	public void enable(){
		mark.enabled = true;
		target.SetActiveRecursively(false);
		disabled = false;
		
		StartCoroutine(flashEffect());
	}
	
	void OnDestroy(){
		if(target){
			Destroy(target);
		}

		if(mark){
			Destroy(mark.gameObject);
		}
	}
	
	private IEnumerator flashEffect() {
		float dist = 0;
		while(!disabled){
			if(CameraControl.mainCamera){
				// While no camera exists, dist keeps its last value, starting at 0, so the mark
				// and bar stay hidden until a camera appears.
				dist = Mathf.Abs(Vector3.Distance (transform.position, CameraControl.mainCamera.transform.position));
			}

			if(dist < distance || dist > longDistance){
				mark.enabled = false;
				healthBar.enabled = false;
			}else{
				if(!target.active){
					mark.enabled = true;
				}

				healthBar.enabled = true;
			}
	
			yield return new WaitForSeconds(timePerOffset);
        }
    }
}
