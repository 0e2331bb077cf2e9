/*
 * Builds the level grid from LevelsManager progress: a locked level's button is greyed, disabled
 * and labelled "closed", and a finished level is labelled "complete". Picking a button records the
 * chosen level; if that level is open, it is stored in LevelsManager.CurrentLevel and the Loading
 * scene loads. Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-level flags cached by ReadLevelParams; Play reads enabled to refuse locked levels.
/// </summary>
public struct LevelParams
{
    public bool enabled;
    public bool complete;
}

public class SelectLevel : MonoBehaviour
{
    private int currentLevel;
    private LevelParams[] levelParams;

    public Button[] buttons;
    public Text[] texts;

	void Start () 
    {
        currentLevel = LevelsManager.CurrentLevel;

        ReadLevelParams();
	}
    
    void Update () 
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Escape();
        }
	}

    private void ReadLevelParams()
    {
        // The length comes from LEVEL_COUNT, so buttons and texts must hold at least that many
        // entries or the indexing below throws.
        levelParams = new LevelParams[LevelsManager.LEVEL_COUNT];

        for(int i = 0; i < levelParams.Length; i++)
        {
            levelParams[i].enabled = LevelsManager.CheckLevelAccess(i);
            levelParams[i].complete = LevelsManager.CheckLevelComplete(i);

            // first level always open
            if(i == 0)
            {
                levelParams[i].enabled = true;
            }

            // clear text from buttons
            texts[i].text = string.Empty;

            // if level close, view status in text
            if(!levelParams[i].enabled)
            {
                buttons[i].GetComponent<Image>().color = new Color(0.392f, 0.392f, 0.392f, 0.784f);
                buttons[i].enabled = false;

                texts[i].text = "closed";
            }

            // if level complete, view status in text
            if(levelParams[i].complete)
            {
                texts[i].text = "complete";
            }
        }
    }

    public void Play()
    {
        UISounds.PlayClick();

        // LoadLevel passes its argument here unchecked, so it must be a valid index into
        // levelParams; a locked level only plays the click.
        if(levelParams[currentLevel].enabled)
        {
            LevelsManager.CurrentLevel = currentLevel;

            Application.LoadLevel("Loading");
        }
    }
    public void Escape()
    {
        UISounds.PlayClick();

        Application.LoadLevel("MainMenu");
    }

    public void LoadLevel(int level)
    {
        currentLevel = level;
        Play();
    }
}
