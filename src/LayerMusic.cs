/*
 * Chooses the background music from the current layer index, and starts playback only when nothing
 * is already playing.
 */
using UnityEngine;

public class LayerMusic : MonoBehaviour
{
    public static LayerMusic Instance;
    public AudioClip bg1;
    public AudioClip bg2;
    public AudioClip bg3;
    public AudioClip bg4;
    public AudioClip bg5;
    AudioSource source;
    // Use this for initialization
    void Awake ()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }
    public void PlayMusic()
    {
        int nowLayerIndex = LayersManager.Instance.nowLayerIndex;
        // Ranges: layer 0 plays bg1, layers 1–4 bg2, 5–9 bg3, 10–18 bg4, and 19 and above bg5.
        if (nowLayerIndex == 0)
        {
            source.clip = bg1;
        }else if(nowLayerIndex < 5)
        {
            source.clip = bg2;
        }
        else if(nowLayerIndex < 10)
        {
            source.clip = bg3;
        }
        else if(nowLayerIndex < 19)
        {
            source.clip = bg4;
        }
        else
        {
            source.clip = bg5;
        }

        if (!source.isPlaying)
        {
            source.Play();
        }
    }
}
