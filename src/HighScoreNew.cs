/*
 * Keeps a score table in PlayerPrefs as parallel int and string arrays through PlayerPrefsX, and
 * mirrors it in rows of UI input and text fields. SetHighScore, called with a finished score,
 * places the score in the table and opens that row's name field. The gamepad A button then sets
 * reset, which stores the typed name if a row was placed, saves, and reloads the first scene. The
 * lists must be as long as amountOfHighscores, and nameField and scoreField need at least as many
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Linq;
using UnityEngine.SceneManagement;

public class HighScoreNew : MonoBehaviour
{

    public List<int> HighScores;
    public List<string> playerNames;
    public int amountOfHighscores = 10;
    public int currentScore = 0;
    public int highScorePosition;
    public bool inHighScore = false;
    public InputField[] nameField;
    public Text[] scoreField;
    public GameObject highScoreImage;
    public bool reset = false;
    public bool active = false;
    

    // Use this for initialization
    void Start()
    {
        GetScores();

        // Nothing is stored yet, so zero scores named "Name" are seeded and saved for later runs
        // to load.
        if(HighScores.Count == 0)
        {
            for(int i = 0; i < amountOfHighscores; i++)
            {
                HighScores.Add(0);
                playerNames.Add("Name");
            }
            SetScores();
        }

        SetLowText();
        highScoreImage.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The A button only counts once SetHighScore has run.
        if(active && CrossPlatformInputManager.GetButtonDown("GamepadA"))
        {
            reset = true;
        }

        if(reset)
        {
            // Without a placed score, the scene reloads with nothing saved.
            if(inHighScore)
            {
                playerNames[highScorePosition] = SetName();
                SetScores();
            }

            ResetScene();
        }
        
    }

    void GetScores()
    {
        HighScores = PlayerPrefsX.GetIntArray("HighScores").ToList();
        playerNames = PlayerPrefsX.GetStringArray("Names").ToList();
    }

    void SetScores()
    {
        PlayerPrefsX.SetIntArray("HighScores", HighScores.ToArray());
        PlayerPrefsX.SetStringArray("Names", playerNames.ToArray());
    }

    public void SetHighScore(int score)
    {
        active = true;
        highScoreImage.SetActive(true);
        currentScore = score;
        for(int i = 0; i< HighScores.Count; i++)
        {
            
            // The test is strictly greater, so a tie stays below the older entry; for example, a
            // table of 50, 40, 30 and a score of 45 gives index 1. inHighScore keeps a second call
            // from placing the score again.
            if(currentScore > HighScores[i] && !inHighScore)
            {
                highScorePosition = i;
                AddScore();
                inHighScore = true;
                break;
            }
        }
    }

    void AddScore()
    {
        // Walks from the bottom up, copying each row at or past the new position from the row
        // above, so the last row's old values are lost. The index equal to amountOfHighscores is
        // skipped, so the list must be exactly that long.
        for(int i = amountOfHighscores; i > 0; i--)
        {
            if (i >= highScorePosition && i < amountOfHighscores)
            {
                HighScores[i] = HighScores[i - 1];
                playerNames[i] = playerNames[i - 1];
            }
        }

        // Only the row at highScorePosition matches; it gets the score and an empty name until
        // SetName's text is stored on reset.
        for(int i = 0; i < HighScores.Count; i++)
        {
            if(i == highScorePosition)
            {
                HighScores[i] = currentScore;
                playerNames[i] = string.Empty;
            }
        }
        SetText();
    }

    void SetLowText()
    {
        for(int i =0; i < HighScores.Count; i++)
        {
            nameField[i].interactable = false;
            nameField[i].text = playerNames[i];
            scoreField[i].text = HighScores[i].ToString();
        }
    }

    void SetText()
    {
        for(int i = 0; i <HighScores.Count; i++)
        {
            if (i != highScorePosition)
            {
                nameField[i].interactable = false;
                nameField[i].text = playerNames[i];
                scoreField[i].text = HighScores[i].ToString();
            }
            else
            {
                
                // Focus moves to the new row so the name can be typed at once.
                nameField[i].interactable = true;
                nameField[i].Select();
                nameField[i].ActivateInputField();
                scoreField[i].text = HighScores[i].ToString();
            }
        }
    }

    public string SetName()
    {
        return nameField[highScorePosition].text;
    }

    void ResetScene()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

}
