/*
 * Weapon variant that spends one ammo per shot to spawn a homing rocket two units ahead of the
 * owner's cannon, then hands it the owner and the aim.
 */
using UnityEngine;

public class ProjectileWeapon : Weapon{
	void Start(){
		if(audio  && MusicManager.Instance){
			MusicManager.Instance.registerAudioSource(audio);
		}
	}

	public override void shot(IDestructable aim){
		if(owner != null && getCurrentAmmoAmount() > 0){
			setCurrentAmmoAmount(getCurrentAmmoAmount() - 1);
			
			AutoAimBullet instance = Object.Instantiate(Resources.Load("rocket_prefab", typeof(AutoAimBullet)),
				owner.cannon.position + 2  * owner.cannon.forward,owner.cannon.rotation) as AutoAimBullet;
			
			if(owner.gameObject.active && instance.gameObject.active){
				// Keeps the new rocket from colliding with the ship that fired it; this is skipped
				// if either object is inactive.
				Physics.IgnoreCollision(owner.collider,instance.collider);
			}
			
			instance.Owner = owner;
			instance.Aim = aim;

			audio.Play();
		}
	}
	
	public override void setButtonOnHUD(IHUD hud, bool enable){
		if(hud != null){
			hud.enableRocketLauncher(enable);
			// Shows the rocket launcher button and hides the machine gun button.
			hud.enableMachinegun(false);
		}
	}
}
