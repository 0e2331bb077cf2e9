/*
 * Plays the UI click through one instance that persists across scene loads. PlayClick does nothing
 * when sound is off; otherwise it creates the instance from the UISounds resource prefab on first
 * use and plays the click clip on its audio source.
 */
using UnityEngine;

public class UISounds : MonoBehaviour
{
    private static UISounds Instance;

    public AudioSource audioSource;

    public static void PlayClick()
    {
        if(Sounds.SoundEnabled)
        {
            if(Instance == null)
            {
                LoadInstance();
            }
            // Setting the clip and calling Play restarts the source, so a quick second click cuts
            // off the first instead of overlapping, as PlayOneShot would.
            Instance.PlayWithAudioSource("Sounds/click");
        }
    }

    private static void LoadInstance()
    {
        GameObject go  = (GameObject)Instantiate(Resources.Load<GameObject>("UISounds"));
        Instance = go.GetComponent<UISounds>();
        DontDestroyOnLoad(go);
    }

    private void Play(string clipName)
    {
        AudioClip clip = Resources.Load<AudioClip>(clipName);
        audioSource.PlayOneShot(clip);
    }

    private void PlayWithAudioSource(string clipName)
    {
        AudioClip clip = Resources.Load<AudioClip>(clipName);

        Instance.audioSource.clip = clip;
        audioSource.Play();
    }

    void Awake()
    {
        // An instance placed in a scene takes the slot only when none exists yet; other copies are
        // left untouched.
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
