/*
 * Runs one play session. A coroutine raises anxiety over time, and AlterAnxiety either updates the
 * fill indicator or kills the player at 100. Player calls in here to add effect badges, show
 * popups and start platform falls. The fall counter raises the static disablePlatforms event, then
 * raises enablePlatforms after a short delay once the count runs out. Pausing, popups, the score
 * window and the game-over window all freeze play by setting isPaused and Time.timeScale to 0, and
 * Resume undoes this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// FallThroughPlatforms and DelayedReenable invoke these static events directly, so each needs
    /// a subscriber at that moment or the call throws NullReferenceException.
    /// </summary>
    public delegate void DisablePlatforms();
    public static event DisablePlatforms disablePlatforms;
    public delegate void EnablePlatforms();
    public static event EnablePlatforms enablePlatforms;

    public static GameManager inst;
    public GameObject panel;
    public GameObject badge;
    public List<GameObject> currentBadges;
    public GameObject anxietyIndicator;
    public GameObject leftAnchor;
    public GameObject rightAnchor;
    public GameObject pauseWindow;
    public GameObject popupWindow;
    public GameObject scoreWindow;
    public GameObject textBox;
    public GameObject gameOverWindow;
    public Text scoreText;
    public Player player;
    [HideInInspector]
    public float anxiety;
    public float naturalAnxietyGainPerSecond;
    int platformPassesRemaining;
    [HideInInspector]
    public bool isPaused;

    public PopupObject AnxietyPopup;

    [HideInInspector]
    public bool increaseAnxiety = true;


    /// <summary>
    /// The natural anxiety coroutine starts here and runs for as long as this object is enabled.
    /// </summary>
    void Awake() {
        increaseAnxiety = true;
        currentBadges = new List<GameObject>();
        if (inst == null) {
            inst = FindObjectOfType<GameManager>();
        }
        StartCoroutine("GainAnxiety");
    }

    /// <summary>
    /// Escape toggles pause. Return only resumes, which also closes an open popup window.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isPaused) {
                Pause();
            } else {
                Resume();
            }
        }
        if (Input.GetKeyDown(KeyCode.Return) && isPaused) {
            Resume();
        }
    }

    public void Pause() {
        isPaused = true;
        Time.timeScale = 0;
        pauseWindow.SetActive(true);
    }

    /// <summary>
    /// While active, each loop waits for the end of the frame, adds anxiety and then yields twice,
    /// so one increase happens every two frames; doubling smoothDeltaTime keeps the rate per
    /// second. Example: a gain of 3 at 60 fps adds 3 × 0.0167 × 2 ≈ 0.1 per step, and 30 steps make
    /// about 3 per second.
    /// </summary>
    IEnumerator GainAnxiety() {
        while (true) {
            if (!isPaused && increaseAnxiety) {
                yield return new WaitForEndOfFrame();
                // Two frames pass between increases.
                AlterAnxiety(naturalAnxietyGainPerSecond * Time.smoothDeltaTime * 2);
                yield return null;
            }
            yield return null;
        }       
    }

    /// <summary>
    /// Static events outlive this instance, so clearing them drops this scene's handlers before a
    /// reloaded scene subscribes again.
    /// </summary>
    void OnDisable() {
        disablePlatforms = null;
        enablePlatforms = null;
    }

    /// <summary>
    /// Calls stack if they come before a landing: amounts of 2 and then 1 leave 3 platforms to
    /// pass.
    /// </summary>
    public void FallThroughPlatforms(int amount) {
        disablePlatforms();
        platformPassesRemaining += amount;
        player.GetComponent<Animator>().SetBool("IsTumbling", true);
    }

    /// <summary>
    /// At zero or below, tumbling ends and platforms come back 0.2 seconds of game time later. With
    /// reset, the count becomes -1, so the fall ends at once; Player does this when it touches a
    /// Boundary.
    /// </summary>
    public void PassThroughPlatform(bool reset = false) {
        if (reset) {
            platformPassesRemaining = 0;
        }
        platformPassesRemaining--;
        if (platformPassesRemaining<= 0) {
            player.GetComponent<Animator>().SetBool("IsTumbling", false);
            StartCoroutine("DelayedReenable");
        }
    }

    IEnumerator DelayedReenable() {
        yield return new WaitForSeconds(0.2f);
        enablePlatforms();
        yield return null;
    }

    /// <summary>
    /// The badge is parented to panel at unit local scale and tracked so that ClearUI can destroy
    /// it.
    /// </summary>
    public void AddUI(InteractableTypeObject type) {
        GameObject newBadge = Instantiate(badge);
        newBadge.transform.SetParent(panel.transform);
        newBadge.transform.localScale = Vector3.one;
        currentBadges.Add(newBadge);
        newBadge.GetComponent<EffectBadge>().Init(type);        
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, so one dose of that type ends and speed is
    /// recomputed. Once the player is dead, the badge is frozen by disabling its EffectBadge
    /// instead.
    /// </summary>
    public void RemoveUI(GameObject badgeObject, InteractableTypeObject type) {
        if (!player.GetComponent<Animator>().GetBool("IsDead")) {
            player.curEffectsList.Remove(type.classification.ToString());
            Destroy(badgeObject);
            currentBadges.Remove(badgeObject);
            player.SpeedAdjustment();
        } else {
            badgeObject.GetComponent<EffectBadge>().enabled = false;
        }
    }

    /// <summary>
    /// The first showing of a popup with a title image opens the modal window and pauses the game.
    /// Later showings, or popups with no title image, put the body image in the text box for one
    /// second of game time. Stopping HideTextBox first keeps an earlier timer from hiding the new
    /// box early.
    /// </summary>
    public void ShowPopup(PopupObject popup) {
        Debug.Log("Popup");
        if (!popup.triggered && popup.popupImage != null) {
            StopCoroutine("HideTextBox");
            textBox.SetActive(false);
            popupWindow.GetComponent<Image>().sprite = popup.popupImage;
            popupWindow.SetActive(true);
            popup.triggered = true;            
            isPaused = true;
            Time.timeScale = 0;
        } else if (popup.textBoxImage != null){
            StopCoroutine("HideTextBox");
            textBox.GetComponent<Image>().sprite = popup.textBoxImage;
            textBox.SetActive(true);
            StartCoroutine("HideTextBox");
        }
    }

    IEnumerator HideTextBox() {
        yield return new WaitForSeconds(1);
        textBox.SetActive(false);
        yield return null;
    }

    public void ClearUI() {
        GameObject[] badges = currentBadges.ToArray();
        for (int i = 0; i < badges.Length; i++) {
            Destroy(badges[i]);
        }
        currentBadges.Clear();
    }

    /// <summary>
    /// Anxiety is floored at 1. A value from 1 up to below 100 sets the fill, so 42 gives 0.42.
    /// Reaching 100 shows AnxietyPopup and kills the player.
    /// </summary>
    public void AlterAnxiety(float amount) {
        anxiety += amount;
        if (anxiety < 1) {
            anxiety = 1;
        } else if (anxiety < 100){
            anxietyIndicator.GetComponent<Image>().fillAmount = anxiety / 100f;
        } else {
            ShowPopup(AnxietyPopup);
            player.GetComponent<Player>().Die();
        }        
    }

    /// <summary>
    /// If the score window is open, resuming reloads scene 0, so closing the score screen restarts
    /// the game.
    /// </summary>
    public void Resume() {
        isPaused = false;
        Time.timeScale = 1;
        pauseWindow.SetActive(false);
        popupWindow.SetActive(false);
        if (scoreWindow.activeSelf) {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// The score is the time since the level loaded, rounded, so 83.6 seconds shows as "84
    /// Seconds".
    /// </summary>
    public void ShowScore() {
        scoreWindow.SetActive(true);
        int result = Mathf.RoundToInt(Time.timeSinceLevelLoad);
        scoreText.text = result + " Seconds";
        RecordScore(result);
        isPaused = true;
        Time.timeScale = 0;
    }

    public void ShowGameOver() {
        gameOverWindow.SetActive(true);
        isPaused = true;
        Time.timeScale = 0;
    }

    public void RestartOrQuit(int targetScene) {
        SceneManager.LoadScene(targetScene);
    }

    /// <summary>
    /// Reads up to five stored scores and wipes every PlayerPrefs key with DeleteAll. It then adds
    /// the new score, sorts ascending and writes back the first five, so the shortest times are
    /// kept. Example: 40, 55, 60, 70 and 90 plus 50 store 40, 50, 55, 60 and 70.
    /// </summary>
    void RecordScore(int score) {
        List<int> leaderBoard = new List<int>();

        //get current results
        if (PlayerPrefs.HasKey("ScoreOne")) {
            leaderBoard.Add(PlayerPrefs.GetInt("ScoreOne"));
        }
        if (PlayerPrefs.HasKey("ScoreTwo")) {
            leaderBoard.Add(PlayerPrefs.GetInt("ScoreTwo"));
        }
        if (PlayerPrefs.HasKey("ScoreThree")) {
            leaderBoard.Add(PlayerPrefs.GetInt("ScoreThree"));
        }
        if (PlayerPrefs.HasKey("ScoreFour")) {
            leaderBoard.Add(PlayerPrefs.GetInt("ScoreFour"));
        }
        if (PlayerPrefs.HasKey("ScoreFive")) {
            leaderBoard.Add(PlayerPrefs.GetInt("ScoreFive"));
        }

        PlayerPrefs.DeleteAll();

        //add new results & order them
        leaderBoard.Add(score);
        leaderBoard.Sort();        

        //replace all current scores
        if (leaderBoard.Count >= 1) {
            PlayerPrefs.SetInt("ScoreOne", leaderBoard[0]);
        }
        if (leaderBoard.Count >= 2) {
            PlayerPrefs.SetInt("ScoreTwo", leaderBoard[1]);
        }
        if (leaderBoard.Count >= 3) {
            PlayerPrefs.SetInt("ScoreThree", leaderBoard[2]);
        }
        if (leaderBoard.Count >= 4) {
            PlayerPrefs.SetInt("ScoreFour", leaderBoard[3]);
        }
        if (leaderBoard.Count >= 5) {
            PlayerPrefs.SetInt("ScoreFive", leaderBoard[4]);
        }
    }
}
