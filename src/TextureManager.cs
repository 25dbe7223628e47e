/*
 * Swaps the textures of all scene materials between quality variants by name. A texture called
 * prefix+base+postfix, such as "hq_rock_MainTex", is replaced by Resources
 * "textures/lq_rock_MainTex" at Low. details may be set by QualityManager, and Update reapplies
 * the swap whenever it changes. The flags choose which slots are processed: main, bump or cube.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureManager : MonoBehaviour {
	private static TextureManager _instance;
	private QualityManager.Details prevDetails;
	/// <summary>
	/// Indices 0, 1 and 2 match the Low, Medium and High ints in changeDetails. The postfixes are
	/// also the material property names.
	/// </summary>
	public string[] qualityPrefixes = {"lq_","mq_", "hq_"};
	public string[] typePostfixes = {"_MainTex", "_BumpMap", "_Cube"};
	
	public bool changeMainTextures = true;
	public bool changeBumpMaps = false;
	public bool changeCubeMaps = false;
	
	public QualityManager.Details details = QualityManager.Details.High;
	
	public static TextureManager Instance{
		get{return _instance;}
	}
	
	void Awake(){
		useGUILayout = false;
		_instance = this;
	}
	
	void Start(){
		prevDetails = details;
		changeDetails();
	}
	
	void Update(){
		if(details!=prevDetails){
			prevDetails = details;
			changeDetails();
		}
	}

	void changeDetails(){
		foreach (Transform transform in FindObjectsOfType(typeof(Transform)))
		{
			if(transform.renderer!=null && transform.renderer.sharedMaterials!=null){
				// Auto matches no case and keeps 2, the high prefix.
				int details = 2;
				switch(this.details){
					case QualityManager.Details.High:
						details = 2;
						break;
					case QualityManager.Details.Medium:
						details = 1;
						break;
					case QualityManager.Details.Low:
						details = 0;
						break;
				}

				if(changeMainTextures)setTextures(transform.renderer, 0, details);
				if(changeBumpMaps)setTextures(transform.renderer, 1, details);
				if(changeCubeMaps)setTextures(transform.renderer, 2, details);
			}
		}
	}
	
	void setTextures(Renderer rend, int textureType, int quality){
		foreach (Material mat in rend.sharedMaterials) {
			if(mat!=null){
				Texture tex = mat.GetTexture(typePostfixes[textureType]);
				
				// The name must be longer than postfix plus target prefix and end with the
				// postfix. For "hq_rock_MainTex", 15 > 8+3 and it ends in "_MainTex".
				if(tex!=null && tex.name.Length>typePostfixes[textureType].Length+qualityPrefixes[quality].Length && string.Compare(tex.name.Substring( (tex.name.Length-typePostfixes[textureType].Length) ,typePostfixes[textureType].Length), typePostfixes[textureType])==0 ){
					foreach(string prefix in qualityPrefixes){
						// A name that already has the target prefix matches nothing and is left
						// alone.
						if(prefix!=qualityPrefixes[quality] && string.Compare(tex.name.Substring(0, prefix.Length), prefix)==0){

							string newTextureName = qualityPrefixes[quality]+getTextureName(tex.name, prefix, typePostfixes[textureType])+typePostfixes[textureType];
							Texture newTex = Resources.Load("textures/"+newTextureName) as Texture;
							// If the variant isn't in Resources, the current texture stays.
							if(newTex){
								mat.SetTexture(typePostfixes[textureType], newTex);
							}
							break;
						}
					}
				}
			}
		}
	}
	
	string getTextureName(string name, string pref, string post){
		// For "hq_rock_MainTex" with "hq_" and "_MainTex", Substring(3, 15-8-3) gives "rock".
		return name.Substring(pref.Length, (name.Length-post.Length-pref.Length));
	}
}
