/*
 * Keeps one music player across scene loads: the first instance is kept with DontDestroyOnLoad and
 * later copies destroy themselves in Awake. Update plays songs[currentSong] whenever nothing is
 * playing, and changeMusic moves to the next song, wrapping to the first.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager instance = null;
    public AudioClip[] songs;
    public int currentSong;

    void Awake()
    {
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
        //Do not destroy "Music Manager" on scene load
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        //play songs in array "songs"
        if (!GetComponent<AudioSource>().isPlaying)
        {
            // Brings an out-of-range index back into the array, e.g. currentSong 5 with 3 songs
            // plays song 2.
            currentSong %= songs.Length;
            GetComponent<AudioSource>().clip = songs[currentSong];
            GetComponent<AudioSource>().Play();
        }
    }

    void OnDestroy()
    {
        // Clears the static slot only for the kept instance, so destroying a duplicate leaves it
        // in place.
        if (instance == this) instance = null;
    }

    public void pauseMusic()
    {
        this.gameObject.GetComponent<AudioSource>().enabled = false;
    }

    public void resumeMusic()
    {
        this.gameObject.GetComponent<AudioSource>().enabled = true;
    }

    public void changeMusic()
    {
        GetComponent<AudioSource>().Stop();
        if (currentSong < songs.Length - 1)
        {
            currentSong++;
        }
        else
        {
            currentSong = 0;
        }

        GetComponent<AudioSource>().clip = songs[currentSong];
        GetComponent<AudioSource>().Play();
    }
}
