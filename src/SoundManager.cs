using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance = null;
    public AudioClip soundToPlay; // song/sound to play upon entering a scene.

    void Awake()
    {
        // Keeps a single instance across scene loads, and later copies are destroyed at once.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    void Start()
    {
        //Do not destroy "Sound Manager" on scene load
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    /// <summary>
    /// Replaces whatever clip is playing with soundToPlay and starts it.
    /// </summary>
    public void playSound()
    {
        GetComponent<AudioSource>().clip = soundToPlay;
        GetComponent<AudioSource>().Play();
    }
}
