/*
 * Sets up the level-select screen from saved mission progress. Its buttons either store the chosen
 * mission in DataStore and load the upgrade shop, or go back to the title. The banner shows on
 * entry and hides when leaving.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectOverseer : MonoBehaviour
{
    //Variables
    public List<LevelSelector> levels;

    //Instance
    public static LevelSelectOverseer instance;

    //Awake
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        Destroy(gameObject);
    }

    //Start
    void Start()
    {
        Setup();
        AdsManager.instance.ShowBanner();
    }

    //Setup
    //Loads all level levels from "save data"
    public void Setup()
    {
        foreach (LevelSelector level in levels)
        {
            // The selector's GameObject name is used as the progressD key, so it must match a
            // mission entry or the lookup throws.
            level.Setup(DataCarrier.instance.progressD[level.name].data);
        }
    }

    //Methods
    //Used for Back to main menu buttons
    public void MainMenu()
    {
        SceneChanger.instance.LoadScene("Entrance");
        AdsManager.instance.HideBanner();
    }

    public void SetMission(string missionName)
    {
        DataStore.instance.selectedScene = missionName;
        SceneChanger.instance.LoadScene("Upgrades");
        AdsManager.instance.HideBanner();
    }
}
