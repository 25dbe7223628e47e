/*
 * Finds low and high shader references in Awake. In Start it walks every renderer and caps
 * maximumLOD on the shaders named in shaderGroups: 500 for High, 210 for Medium, and 190 for Low
 * or Auto. QualityManager may write details into Instance during its Awake, and Start reads it
 * after all Awakes have run. ExecuteInEditMode makes this run in the editor too.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ShadersManager : MonoBehaviour {
	private static ShadersManager _instance;
	private QualityManager.Details prevDetails;
	public Shader shaderLow;
	public Shader shaderHigh;
	public Shader shipShader;
	
	[System.Serializable]
	public class ShaderGroup
	{
		public string lowQualityShaderName;
		public string mediumQualityShaderName;
		public string highQualityShaderName;
	}
	
	public ShaderGroup[] shaderGroups;
	
	public QualityManager.Details details = QualityManager.Details.High;
	
	public static ShadersManager Instance{
		get{return _instance;}
	}
	
	void Awake(){
		useGUILayout = false;
		_instance = this;
		
		// Shader.Find returns null if the named shader isn't included in the build.
		shaderLow = Shader.Find("Mobile/Unlit (Supports Lightmap)");
		shaderHigh = Shader.Find("AngryBots/ReflectiveGeometry");
	}
	
	void Start(){
		prevDetails = details;
		changeDetails();
	}

	void changeDetails(){
		foreach (Transform transform in FindObjectsOfType(typeof(Transform)))
		{
			if(transform.renderer!=null){
				// Auto, through default, calls setLowShaders.
				switch(details){
					case QualityManager.Details.High:
						setHighShaders(transform.renderer);
						break;
					case QualityManager.Details.Medium:
						setMediumShaders(transform.renderer);
						break;
					case QualityManager.Details.Low:
						setLowShaders(transform.renderer);
						break;
					default:
						setLowShaders(transform.renderer);
						break;
				}
			}
		}
	}
	
	void setHighShaders(Renderer rend){
		// A group with an empty high name is skipped. Example: for a group with low "A", medium
		// "B" and high "C", a material on "B" gets B.maximumLOD = 500.
		if(shaderGroups.Length>0){
			foreach (Material mat in rend.sharedMaterials){
				foreach(ShaderGroup shder in shaderGroups){
					if(mat!=null && shder.highQualityShaderName.Length>0){
						if(mat.shader.name == shder.lowQualityShaderName || mat.shader.name == shder.mediumQualityShaderName){
							mat.shader.maximumLOD = 500;
						}
					}
				}
			}
		}
	}
	
	void setMediumShaders(Renderer rend){
		if(shaderGroups.Length>0){
			foreach (Material mat in rend.sharedMaterials){
				foreach(ShaderGroup shder in shaderGroups){
					if(mat!=null && shder.mediumQualityShaderName.Length>0){
						// For Medium, shaders named in a group's low or high slot are capped at
						// 210.
						if(mat.shader.name == shder.lowQualityShaderName || mat.shader.name == shder.highQualityShaderName){
							mat.shader.maximumLOD = 210;
						}
					}
				}
			}
		}
	}
	
	void setLowShaders(Renderer rend){
		if(shaderGroups.Length>0){
			foreach (Material mat in rend.sharedMaterials){
				foreach(ShaderGroup shder in shaderGroups){
					if(mat!=null && shder.lowQualityShaderName.Length>0){
						// For Low, shaders named in a group's medium or high slot are capped at
						// 190.
						if(mat.shader.name == shder.mediumQualityShaderName || mat.shader.name == shder.highQualityShaderName){
							mat.shader.maximumLOD = 190;
						}
					}
				}
			}
		}
	}
}
