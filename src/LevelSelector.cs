/*
 * Shows a mission's state: any progress above zero enables its button at full alpha, and exactly 2
 * shows the completed mark.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour
{
    public CanvasGroup button;
    public GameObject completedMark;

    //0 locked, 1 open, 2 completed
    public void Setup(int progress)
    {
        button.interactable = progress > 0;
        button.alpha = progress > 0 ? 1 : 0.5f;
        completedMark.SetActive(progress == 2);
    }
}
