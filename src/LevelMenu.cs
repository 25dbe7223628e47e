/*
 * At scene start, gives MusicManager the audio source of the "Music" object, which applies the
 * saved mute and volume settings.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour
{
    void Start()
    {
        MusicManager.Instance.setMusicSource(GameObject.Find("Music").audio);
    }
}
