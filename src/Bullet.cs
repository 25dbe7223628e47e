/*
 * Base projectile that damages its aim and credits its owner. hit spawns the machine-gun particle
 * and calls performHit only when the aim's object is active. performHit subtracts energyDamage
 * and, when a ship with a MoveAttr makes a kill, awards killPoints and shows the take icon.
 */
using UnityEngine;

public class Bullet : MonoBehaviour{
	public GameObject hitEffect;
	public int energyDamage = 1;
	public int killPoints = 100;
	public int takeIndexIcon = 3;
	
	protected IShip owner;
	protected IDestructable aim;
	
	protected void Start(){
		useGUILayout = false;
	}
	
	public IDestructable Aim{
		get {
			return aim;
		}
		set {
			aim = value;
		}
	}
	
	public IShip Owner{
		set {
			owner = value;
		}
		get {
			return owner;
		}
	}
	
	public virtual void hit(){
		if(aim != null && aim.getTransform().gameObject.active){
			ParticlesManager.Instance.SpawnMachingunParticle(aim.getTransform().position,transform.rotation,
				aim != null ? aim.getTransform() : null);
			performHit();
		}
	}
	
	protected void performHit(){
		// Shield-type aims take no damage when the owner has no HUD; in every other case
		// energyDamage is subtracted.
		if(aim.getType() == EnergyType.SHIELD && owner.HUD == null){}else{
			aim.changeEnergy(-energyDamage);
		}
		
		// Points and the icon are given only when energy is at or below zero and the aim is an
		// EnergyAttribute.
		if(aim.getCurrentEnergy() <= 0 && owner.MoveAttr && aim is EnergyAttribute){
			if(owner.PointsAttr){
				owner.PointsAttr.addPoints(killPoints);
			}
			if(owner.HUD != null){
				owner.HUD.showTake(takeIndexIcon);
			}
		}
	}
	
	protected void playEffect(Vector3 point){
		if(hitEffect != null){
			GameObject effect = (GameObject)Object.Instantiate(hitEffect,point,transform.rotation);
			
			if(effect != null){
				if(aim != null){
					effect.transform.parent = aim.getTransform(); 
				}
				
				if(effect.audio  && MusicManager.Instance){
					MusicManager.Instance.registerAudioSource(effect.audio);
				}
				
				if(LodManager.Instance.DisableDamageParticles && owner.name != "Player"){
					effect.renderer.enabled = false;
				}
			}
		}
	}
}
