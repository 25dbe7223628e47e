/*
 * Shows health as one tile of a texture atlas by moving the material's texture offset; the
 * material is only touched once Start has cached it.
 */
using UnityEngine;

public class AtlasHealthBar : MonoBehaviour, IHealthView{
	/** 3x1 = x,y */
	public Vector2 tiling;
	private Material healthBar;
	private float percent = 1;
	private Vector2 offset = new Vector2(1,1);
	
	void Start () {
		healthBar = renderer.material;
		setHealthPercent(1);
	}
	
	public void setHealthPercent(float percents){
		// round percent to tile steps
		float tick = 1/tiling.y;
		// With tiling.y 0.25, tick is 4, so 0.6 becomes Round(2.4)/4 = 0.5 and offset.y becomes
		// 0.25; a result below tiling.y, such as 0, leaves the material unchanged.
		percent = Mathf.Round(Mathf.Clamp(percents,0,1)*tick)/tick;

		offset.y = percent - tiling.y;

		if(healthBar && percent >= tiling.y){
			healthBar.SetTextureOffset("_MainTex",offset);
			healthBar.SetTextureScale("_MainTex",tiling);
		}
	}
	
	public void disable(){
		renderer.enabled = false;
	}
	
	public void enable(){
		renderer.enabled = true;
	}
	
	void OnDestroy(){
		Destroy(gameObject);
	}
}
