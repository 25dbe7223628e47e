/*
 * Draws a stack of textures into one rect in array order, skipping null layers, and can also draw
 * a text label in a second rect.
 */
using UnityEngine;

[System.Serializable]
public class LayeredTexture{
	public Texture[] layers;
	public string text = string.Empty;
	
	public void drawLayeredTexture(Rect position){
		int index = 0;
		foreach(Texture texture in layers){
			if(texture != null){
				// The third layer keeps the rect's position but uses the texture's own pixel size
				// instead of the rect's size.
				if(index == 2){
					Rect own = position;
					own.width = texture.width;
					own.height = texture.height;
					GUI.DrawTexture(own,texture,ScaleMode.ScaleToFit);
				}else{
					GUI.DrawTexture(position,texture,ScaleMode.ScaleToFit);
				}
			}
			index++;
		}
	}
	
	public void drawLayeredTexture(Rect position, Rect textPosition){
		drawLayeredTexture(position);

		if(text.Length > 0){
			GUI.Label(textPosition,text);
		}
	}
}
