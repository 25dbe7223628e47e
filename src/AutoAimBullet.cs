/*
 * Steers a rocket toward its aim. Start launches it along its local forward axis at speed and
 * schedules its destruction after lifeTime. Each frame the aiming coroutine computes a hover force
 * from a downward raycast, turns the body toward the aim, and picks speed or aiSpeed; FixedUpdate
 * then applies that velocity and force. On collision, a component that implements IDestructable
 * becomes the aim and takes the hit, a small particle is spawned at the contact point, and the
 * rocket is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AutoAimBullet : Bullet{
	public GameObject hitEffectSmall;
	public float speed;
	public float aiSpeed;
	public float rotateSpeed = 5f;
	public float lifeTime;
	private Vector3 forward;
	
	protected Vector3 floatingForce = new Vector3();
	
	void Start(){
		base.Start();
		forward = new Vector3(0,0,speed);
		forward = transform.TransformDirection(forward);
		rigidbody.velocity = forward;
		
		StartCoroutine(aiming());
		Destroy(gameObject,lifeTime);
	}
	
	void OnCollisionEnter(Collision collision) {
		// Detailed Collision info for first contact point
		MonoBehaviour[] array = collision.transform.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour obj in array){
			if(obj is IDestructable){
				aim = (IDestructable)obj;
				hit();

				ParticlesManager.Instance.SpawnRocketParticle(
                    collision.contacts[0].point, transform.rotation,
                    aim != null ? aim.getTransform() : null);
				Destroy(gameObject);
			}
		}
		
		// large little shot effect for stones collider
		ParticlesManager.Instance.SpawnSmallRocketParticle(collision.contacts[0].point,transform.rotation);
		
		// Destroy bullet after first collision
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Unlike the base hit, no particle is spawned here, because OnCollisionEnter spawns one at the
	/// contact point.
	/// </summary>
	public override void hit(){
		if(aim != null){
			performHit();
		}
	}
	
	private IEnumerator aiming(){
		while(true){
			RaycastHit hit;
			if(Physics.Raycast(transform.position,-transform.up,out hit)){
				// The force pushes along the surface normal when the ground is closer than 1.5
				// units and reverses beyond that; at distance 1.0, diff is 0.5, which is then
				// scaled by mass, gravity, drag and 20.
				float diff = 1.5f - hit.distance;
				floatingForce = hit.normal * rigidbody.mass * diff * 20.0F * Physics.gravity.magnitude * rigidbody.drag;
			}
			
			if(aim != null){
				// The lerp factor rotateSpeed * deltaTime turns the body part of the way each
				// frame; with 5 and a 0.02 s frame it moves 10% toward the aim.
				rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation, Quaternion.LookRotation(aim.getTransform().position - transform.position), rotateSpeed * Time.deltaTime);
			}
			// Ships whose MoveAttr is set use speed and others use aiSpeed; forward is rebuilt
			// from local z so it follows the new rotation.
			if(owner && owner.MoveAttr){
				forward = new Vector3(0,0,speed);
			}else{
				forward = new Vector3(0,0,aiSpeed);
			}
			forward = transform.TransformDirection(forward);
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Velocity is overwritten every physics step, so the rocket keeps the speed chosen in aiming,
	/// and floatingForce is added on top.
	/// </summary>
	void FixedUpdate(){
		rigidbody.velocity = forward;
		rigidbody.AddForce(floatingForce);
	}
	
	protected void playSmallEffect(Vector3 point){
		if(hitEffectSmall != null ){
			GameObject effect = (GameObject)Object.Instantiate(hitEffectSmall,point,transform.rotation);
			
			if(effect != null){
				if(effect.audio && MusicManager.Instance){
					MusicManager.Instance.registerAudioSource(effect.audio);
				}
				
				if(LodManager.Instance.DisableDamageParticles && owner.name != "Player"){
					effect.renderer.enabled = false;
				}
			}
		}
	}
}
