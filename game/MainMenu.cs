/*
 * Runs the main menu scene. It hides the continue button when LevelsManager reports a new game,
 * and keeps paired on/off toggle buttons in step with the shared Sounds flags, muting the menu
 * music to match. It shows one video advert once one is ready and quits on Escape. New game and
 * continue both load the SelectLevel scene, but only new game first calls
 * LevelsManager.StartNewGame. Each toggle handler writes its static Sounds flag and swaps which
 * button of its pair is visible.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Latches after the first advert, so Update shows it at most once per menu instance rather
    /// than every frame while an advert stays ready.
    /// </summary>
    private bool _adSimple = false;

    public GameObject newGameButton;
    public GameObject continueButton;

    public GameObject soundButtonOn;
    public GameObject soundButtonOff;

    public GameObject musicButtonOn;
    public GameObject musicButtonOff;

    public AudioSource audioSource;


    void Start ()
    {
        if(LevelsManager.NewGameFlag)
        {
            continueButton.SetActive(false);
        }

        soundButtonOn.SetActive(Sounds.SoundEnabled);
        soundButtonOff.SetActive(!Sounds.SoundEnabled);

        musicButtonOn.SetActive(Sounds.MusicEnabled);
        musicButtonOff.SetActive(!Sounds.MusicEnabled);
        audioSource.mute = !Sounds.MusicEnabled;
    }

    void Update()
    {
        if (!_adSimple && Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
            _adSimple = true;
        }

        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnNewGameButton()
    {
        UISounds.PlayClick();

        LevelsManager.StartNewGame();
        
        Application.LoadLevel("SelectLevel");
    }
    
    public void OnContinueButton()
    {
        UISounds.PlayClick();

        Application.LoadLevel("SelectLevel");
    }

    public void OnSoundOnButton()
    {
        // The flag is cleared before the click, so UISounds.PlayClick sees sound as off and this
        // click is silent; OnSoundOffButton sets the flag first so its click is heard.
        Sounds.SoundEnabled = false;

        UISounds.PlayClick();

        soundButtonOn.SetActive(false);
        soundButtonOff.SetActive(true);
    }
    public void OnSoundOffButton()
    {
        Sounds.SoundEnabled = true;

        UISounds.PlayClick();

        soundButtonOn.SetActive(true);
        soundButtonOff.SetActive(false);
    }

    public void OnMusicOnButton()
    {
        UISounds.PlayClick();

        musicButtonOn.SetActive(false);
        musicButtonOff.SetActive(true);

        Sounds.MusicEnabled = false;
        audioSource.mute = true;
    }
    public void OnMusicOffButton()
    {
        UISounds.PlayClick();

        musicButtonOn.SetActive(true);
        musicButtonOff.SetActive(false);

        Sounds.MusicEnabled = true;
        audioSource.mute = false;
    }
}
