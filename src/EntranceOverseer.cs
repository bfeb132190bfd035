/*
 * Button handlers for the title screen. The banner shows on entry and hides when moving on to
 * level selection, and the rate, more-games and privacy buttons open external pages in the system
 * browser.
 */
using UnityEngine;

public class EntranceOverseer : MonoBehaviour
{
    void Start()
    {
        AdsManager.instance.ShowBanner();
    }

    public void LevelSelect()
    {
        SceneChanger.instance.LoadScene("LevelSelect");
        AdsManager.instance.HideBanner();
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Oblaria.Hero.CaptainMegaStar.RobotFactory");
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Oblaria+Hero");
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("https://privacy.example/policy");
    }
}
