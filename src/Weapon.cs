/*
 * Machine-gun weapon that fires by applying hits through one reused Bullet. Start creates that
 * bullet at the owner's cannon, so Owner must be set before Start runs. shot spends one ammo,
 * plays the muzzle effect for the player or when effects are allowed, and passes the aim to the
 * bullet's hit. Ammo changes go through setCurrentAmmoAmount, which clamps the value and updates
 * the HUD counter.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public int maxAmmoAmount = 5;
	public int currentAmmoAmount;
	// time between reloads
	public float reloadTime = 1;
	public int bonusAmmo = 10;

	public Bullet bullet;
	protected IShip owner;
	protected Bullet bulletInstance;
	
	void Start () {
		bulletInstance = Object.Instantiate(Resources.Load("projectile_prefab", typeof(Bullet)),
			owner.cannon.position + 2  * owner.cannon.forward,owner.cannon.rotation) as Bullet;
		bulletInstance.Owner = owner;

		if(audio  && MusicManager.Instance){
			MusicManager.Instance.registerAudioSource(audio);
		}
	}
	
	public IShip Owner {
		get{ return owner; }
		set{ owner = value; }
	}
	
	public int getCurrentAmmoAmount(){
		return currentAmmoAmount;
	}
	
	public void setCurrentAmmoAmount(int ammo){
		// Clamped to the range 0 to maxAmmoAmount: with a max of 5, a request of 7 stores 5 and a
		// request of -1 stores 0.
		if(ammo >= maxAmmoAmount){
			currentAmmoAmount = maxAmmoAmount;
		}else if (ammo <= 0){
			currentAmmoAmount = 0;
		}else{
			currentAmmoAmount = ammo;
		}
		
		if(owner != null && owner.HUD != null){
			owner.HUD.ammoCounter(currentAmmoAmount);
		}
	}
	
	public int getMaxAmmoAmount(){
		return maxAmmoAmount;
	}
	
	public void setMaxAmmoAmount(int ammo){
		maxAmmoAmount = ammo;
	}
	
	public void addBonusAmmo(){
		// The compound assignments update the fields before the setters run; with max 5, current 3
		// and bonus 10, max becomes 15 and current becomes 13.
		setMaxAmmoAmount(maxAmmoAmount += bonusAmmo);
		setCurrentAmmoAmount(currentAmmoAmount += bonusAmmo);
	}
	
	public virtual void shot(IDestructable aim){
		if(owner != null && getCurrentAmmoAmount() > 0){
			setCurrentAmmoAmount(getCurrentAmmoAmount() - 1);
			
			if(owner){
				// do not render machine gun effects for field ships
				if(!LodManager.Instance.DisableWeaponEfffect || owner.gameObject.name == "Player"){
					owner.getShotEffect().shot(true);
				}
			}
			
			if(aim != null && bulletInstance){
				bulletInstance.Aim = aim;
				bulletInstance.hit();
			}
			
			audio.Play();
		}
	}
	
	public virtual void stopShooting(){
		if(owner){
			owner.getShotEffect().shot(false);
		}
	}
	
	public virtual void setButtonOnHUD(IHUD hud, bool enable){
		if(hud != null){
			hud.enableMachinegun(enable);
			hud.enableRocketLauncher(false);
		}
	}
}
