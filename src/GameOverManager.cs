/*
 * Shows the end-of-run screen after gameOverDelay. It pauses the game, shows ads, banks the run's
 * credits, and then fills either the endless panel (score, time, new-best label) or the mission
 * panel (success or failure, first-clear bonus, next mission unlocked). GameOver only stores its
 * arguments; all the work happens in DelayedGameOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour
{
    public GameObject gameOverPanel;

    public GameObject missionPanel;
    public Text missionEndTitle;
    public GameObject completionBonus;
    public Text completionBonusAmount;

    public GameObject endlessPanel;
    public Text scoreText;
    public Text timeText;
    public GameObject highScoreText;

    public GameObject nextButton;

    public float gameOverDelay;
    public MenuSequenceDisplayer GOSeqEndless;
    public MenuSequenceDisplayer GOSeqMission;

    private GameType gType;
    private bool isSuccess;

    public void GameOver(GameType game, bool isSuccessful)
    {
        gType = game;
        isSuccess = isSuccessful;
        // Invoke calls the method by its name string and counts the delay in scaled time, so
        // renaming DelayedGameOver breaks this call, and a pause that starts earlier holds the
        // delay.
        Invoke("DelayedGameOver", gameOverDelay);
    }

    private void DelayedGameOver()
    {
        AdsManager.instance.ShowBanner();
        AdsManager.instance.ShowInterstitial();
        PrimaryOverseer.instance.PauseGame(true);

        gameOverPanel.SetActive(true);

        // Credits are banked for both game types, including a failed run, before either branch
        // runs.
        DataCarrier.instance.AddCurrency("credits", PrimaryOverseer.instance.credits);

        if (gType == GameType.Endless)
        {
            endlessPanel.SetActive(true);
            missionPanel.SetActive(false);

            GOSeqEndless.Open();

            scoreText.text = PrimaryOverseer.instance.score.ToString();
            timeText.text = FloatToTimeString.Convert(PrimaryOverseer.instance.gameTime);

            // The result of SetHigh decides the new-best label. A new best is saved only when the
            // whole seconds beat the stored value.
            if(DataCarrier.instance.SetHigh("endless", PrimaryOverseer.instance.gameTime))
            {
                highScoreText.SetActive(true);
            }
            else
            {
                highScoreText.SetActive(false);
            }
        }

        if (gType == GameType.Mission)
        {
            endlessPanel.SetActive(false);
            missionPanel.SetActive(true);

            GOSeqMission.Open();

            if(isSuccess)
            {
                missionEndTitle.text = "Mission Success";
                missionEndTitle.color = Color.green;

                // A tutorial success stops here, so no progress, bonus or next button is handled.
                if (PrimaryOverseer.instance.sceneName == "Tutorial")
                {
                    return;
                }

                // A progress value of 1 gets the bonus, and the mission is set to 2 just below, so
                // a later success no longer pays it. sceneName must be a key in progressD.
                if(DataCarrier.instance.progressD[PrimaryOverseer.instance.sceneName].data == 1)
                {
                    DataCarrier.instance.AddCurrency("credits", PrimaryOverseer.instance.firstCompletionBonus);
                    completionBonus.SetActive(true);
                    completionBonusAmount.text = PrimaryOverseer.instance.firstCompletionBonus.ToString() + " Credits";
                }


                DataCarrier.instance.SetMission(PrimaryOverseer.instance.sceneName, 2);

                if(!string.IsNullOrEmpty(PrimaryOverseer.instance.nextScene))
                {
                    nextButton.SetActive(true);
                    // Marks the next mission as 1 and preselects it in DataStore.
                    DataCarrier.instance.SetMission(PrimaryOverseer.instance.nextScene, 1);
                    DataStore.instance.selectedScene = PrimaryOverseer.instance.nextScene;
                }
            }
            else
            {
                missionEndTitle.text = "Mission Failed";
                missionEndTitle.color = Color.red;
            }
        }
    }
}
