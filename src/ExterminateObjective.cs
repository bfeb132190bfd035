/*
 * Copies the overseer's kill count every frame and marks itself complete the first time the count
 * reaches requiredKills, firing OnObjectiveComplete once. Its two strings show the progress and
 * the goal.
 */
using UnityEngine;

public class ExterminateObjective : Objective
{
    public int currentKills;
    public int requiredKills;

    public override string GetCompletionString()
    {
        return "Destroyed: " + currentKills + "/" + requiredKills;
    }

    public override string GetObjectiveString()
    {
        return "Destroy " + requiredKills + " enemies";
    }

    void Update()
    {
        currentKills = PrimaryOverseer.instance.kills;

        if(currentKills >= requiredKills)
        {
            if (!isCompleted)
            {
                isCompleted = true;

                OnObjectiveComplete?.Invoke();

                Debug.Log("COMPLET");
            }
        }
    }
}
