/*
 * Rewrites both texts from the objective every frame, so they follow its changes without any
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDisplay : MonoBehaviour
{
    public Objective objective;
    public Text objectiveText;
    public Text completionText;

    void Update()
    {
        objectiveText.text = objective.GetObjectiveString();
        completionText.text = objective.GetCompletionString();
    }
}
