/*
 * Holds shared sound clips and plays a given clip once at the main camera's position, reached
 * through the static Instance set in Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public static AudioManager Instance;

    public AudioClip attackMonster;
    public AudioClip pickUp;
    public AudioClip openDoor;
    public AudioClip button;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySound(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);

    }
	
}
