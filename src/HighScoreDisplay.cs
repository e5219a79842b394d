/*
 * Reads five saved scores from PlayerPrefs once on Awake and writes them as a ranked list into
 * this object's Text; later score changes appear only after it wakes again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HighScoreDisplay : MonoBehaviour
{
    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
        // An unsaved rank shows dashes: with only ScoreOne = 40 stored, the list reads "1: 40",
        // then "2: ---" through "5: ---".
        string scoreOne = PlayerPrefs.HasKey("ScoreOne") ? "1: " + PlayerPrefs.GetInt("ScoreOne") : "1: ---"; 
        string scoreTwo = PlayerPrefs.HasKey("ScoreTwo") ? "2: " + PlayerPrefs.GetInt("ScoreTwo") : "2: ---"; 
        string scoreThree = PlayerPrefs.HasKey("ScoreThree") ? "3: " + PlayerPrefs.GetInt("ScoreThree") : "3: ---"; 
        string scoreFour = PlayerPrefs.HasKey("ScoreFour") ? "4: " + PlayerPrefs.GetInt("ScoreFour") : "4: ---"; 
        string scoreFive = PlayerPrefs.HasKey("ScoreFive") ? "5: " + PlayerPrefs.GetInt("ScoreFive") : "5: ---"; 
        string breakLine = Environment.NewLine; 
        text.text = "High Scores:" + breakLine + breakLine + scoreOne + breakLine + scoreTwo+ breakLine + scoreThree + breakLine + scoreFour + breakLine + scoreFive + breakLine;
    }
}
