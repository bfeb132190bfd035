/*
 * Runs each play scene. It tracks time, kills, score and credits, and ends the run through
 * GameOverManager. At Start it subscribes to every objective's complete and failed events and to
 * the hero's death. Each objective event rechecks all objectives: the run succeeds once every one
 * is completed, and otherwise fails if any has failed. The remaining methods are button handlers
 * that load scenes and hide the banner.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrimaryOverseer : MonoBehaviour
{
    public string sceneName;
    public string nextScene;
    public int firstCompletionBonus;

    [Header("Stats")]
    public float distanceRan;
    public int kills;
    public float killPoints;
    public int credits;
    public float score;
    private float lastPosition;
    public bool gamePaused;
    public float gameTime;
    public GameType gameType;

    [Header("Components")]
    public BasicUnit hero;
    public GameOverManager GOMan;

    public List<Objective> objectives;

    public static PrimaryOverseer instance;

    private void Awake()
    {
        if (instance == null) 
        { 
            instance = this; 
            return; 
        }
        Destroy(gameObject);
    }

    private void Start()
    {
        foreach (Objective objective in objectives)
        {
            objective.OnObjectiveComplete += CheckObjectives;
            objective.OnObjectiveFailed += CheckObjectives;
        }
        // The hero's death always ends the run as a failure, whatever the objectives' state.
        hero.OnDeath += () => GameOver(false);
    }

    private void CheckObjectives()
    {
        bool success = true;
        bool isFailed = false;

        foreach (Objective objective in objectives)
        {
            if(!objective.isCompleted)
            {
                success = false;
            }

            if(objective.isFailed)
            {
                isFailed = true;
            }
        }

        // Success is checked first, so it wins when both conditions hold.
        if(success)
        {
            Debug.Log("SUCC");
            GameOver(true);
        }
        else if(isFailed)
        {
            GameOver(false);
        }


        Debug.Log("CHK");
    }

    public void ReportDamage(float hp)
    {

    }

    public void ReportKill(float kPoints)
    {
        kills++;
        killPoints += kPoints;
        // Kill points feed both killPoints and the score shown on the endless game-over panel.
        score += kPoints;
    }

    public void AddCredits(int amount)
    {
        credits += amount;
    }

    private void Update()
    {
        // Scaled time stops while timeScale is 0, so paused time is not counted. Survival goals,
        // enemy unlocks and the endless best time all read this value.
        gameTime += Time.deltaTime;
    }

    public void PauseGame(bool isPaused)
    {
        if(isPaused)
        {
            // A timeScale of 0 also holds scaled timers such as the game-over Invoke.
            Time.timeScale = 0;
            gamePaused = true;
        }
        else
        {
            Time.timeScale = 1;
            gamePaused = false;
        }
    }

    public void GameOver(bool success)
    {
        GOMan.GameOver(gameType, success);
    }

    public void Restart()
    {
        SceneChanger.instance.LoadScene(sceneName);
        AdsManager.instance.HideBanner();
    }

    public void MainMenu()
    {
        SceneChanger.instance.LoadScene("Entrance");
        AdsManager.instance.HideBanner();
    }

    public void LevelSelect()
    {
        SceneChanger.instance.LoadScene("LevelSelect");
        AdsManager.instance.HideBanner();
    }

    public void Shop()
    {
        SceneChanger.instance.LoadScene("Upgrades");
        AdsManager.instance.HideBanner();
    }

    public void QuitGame()
    {
        // Quitting goes through the hero's own Die rather than loading a scene directly.
        hero.Die();
    }
}
