/*
 * Runs once at Start and rewrites shaders on the shared materials of every renderer in the scene,
 * based on QualityManager's level. Low and Medium swap two mobile diffuse shaders for
 * ShadersManager.shaderLow and cap LOD at 200. High and Auto swap "ReflectiveEmmisive" for
 * shaderHigh and cap LOD at 300.
 */
using UnityEngine;

public class ShaderSwitcher : MonoBehaviour {
	[System.Serializable]
	public class ShaderPair
	{
		public string highQLShader;
		public string lowQLShader;
	}
	
	public ShaderPair[] pairsToSwitch;
	
	void Start(){
		if(QualityManager.Instance == null){
			return;
		}
		
		if(QualityManager.Instance.details == QualityManager.Details.Low || QualityManager.Instance.details == QualityManager.Details.Medium){
			foreach (Transform transform in FindObjectsOfType(typeof(Transform)))
			{
				if(transform.renderer!=null){
					// Shared materials are edited, so every renderer using the same material sees
					// the change.
					foreach (Material mat in transform.renderer.sharedMaterials) {
						if(mat!=null){
							if(mat.shader.name == "Mobile/Diffuse_LOW" || mat.shader.name == "Mobile/Diffuse"){
								mat.shader = ShadersManager.Instance.shaderLow;
							}
							// maximumLOD is set on the shader itself, so it caps every material
							// using that shader, whether or not it was swapped.
							mat.shader.maximumLOD = 200;
						}
					}
				}
			}
		}else{
			foreach (Transform transform in FindObjectsOfType(typeof(Transform)))
			{
				if(transform.renderer!=null){
					foreach (Material mat in transform.renderer.sharedMaterials) {
						if(mat!=null){
							if(mat.shader.name == "ReflectiveEmmisive"){
								mat.shader = ShadersManager.Instance.shaderHigh;
							}
							mat.shader.maximumLOD = 300;
						}	
					}
				}
			}
		}
	}
}
