/*
 * Plays the game's short sounds through one AudioSource and keeps a single copy alive across
 * scenes. Awake destroys any later copy, so the first instance, with its assigned clips, is the
 * one that FindObjectOfType finds. Each play method swaps the source's clip, so a new sound cuts
 * off the one already playing. Sounds play only while the "Music" pref is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

    public AudioClip YouWinSound;
    public AudioClip YouLoseSound;
    public AudioClip ClickSound;
    public AudioClip GameStartClip;
    public AudioClip StarClip;
    public AudioClip CoinsClip;

    //singleton
    static SoundManager instance = null;

    void Awake()
    {
        if (instance)
        {
            // Removes the duplicate at once, so its Start does not run.
            DestroyImmediate(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

    }
    void Start()
    {
        // Repeats the Awake call for the kept instance, which is already marked to survive scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }
    void OnDestroy()
    {
        // Clearing the static reference lets a later SoundManager take over if this one is
        // destroyed.
        if (instance == this)
            instance = null;
    }
    public void YouWinSoundClip()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = YouWinSound;
            GetComponent<AudioSource>().Play();
        }
    }
    public void YouLoseSoundClip()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = YouLoseSound;
            GetComponent<AudioSource>().Play();
        }
    }
    public void ButtonPressedSoundClip()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = ClickSound;
            GetComponent<AudioSource>().Play();
        }
    }
    public void StartTheGame()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = GameStartClip;
            GetComponent<AudioSource>().Play();
        }

    }
    public void StarGiving()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = StarClip;
            GetComponent<AudioSource>().Play();
        }

    }
    public void CoinAdding()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GetComponent<AudioSource>().clip = CoinsClip;
            GetComponent<AudioSource>().Play();
        }
    }
}
