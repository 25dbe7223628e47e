using UnityEngine;
using System.Collections;
using System;

public class Animation2D : MonoBehaviour{
	/**
	 * Image for animation with texture and time seconds
	 */
	[System.Serializable]
	
	public class AnimationSprite{
		public Texture2D sprite;
		public float time;
	}
	
	
	public AnimationSprite[] sprites;
    public Texture2D icon;
	
	
	private bool playing;
	private int currentSprite;
	
	/// <summary>
	/// If the object is inactive the texture is hidden again and nothing plays, but playing stays
	/// true.
	/// </summary>
	public void start(){
		guiTexture.enabled = true;
		playing = true;

        if (gameObject.active)
        {
            StartCoroutine(drawing());
        }
        else    // if not active do not draw it
        {
            guiTexture.enabled = false;
        }
	}
	
	public void stop(){
		pause();
		currentSprite = 0;
	}
	
	public void pause(){
		playing = false;
		guiTexture.enabled = false;
	}
	
	public bool isPlaying(){
		return playing;
	}

	private void OnDisable(){
		// Disabling rewinds to the first sprite, so the next start plays from the beginning.
		stop();
	}
	
	// sprite placer
	private IEnumerator drawing() {
		while(playing) {
			// get current sprite for animation
			guiTexture.texture = sprites[currentSprite].sprite;

			// wait for seconds
			yield return new WaitForSeconds (sprites[currentSprite].time*Time.timeScale);

            // on the third sprite show the icon
            if (currentSprite == 2)
            {
                Transform transformer = transform.Find("ICON");

                if (transformer != null)
                {
                    transformer.guiTexture.texture = icon;
                    (transformer.GetComponent<Fade>() as Fade).reset();
                }
            }

            currentSprite++;
			
			// Plays once, with no looping; stop then resets to the first sprite.
			if(currentSprite >= sprites.Length){
				break;
			}
        }
		
		stop();
	}
}
