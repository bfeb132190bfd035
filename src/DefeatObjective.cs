/*
 * Completes once its boss unit is dead and fires OnObjectiveComplete a single time. Its progress
 * text shows the boss's current and maximum hp.
 */
using UnityEngine;

public class DefeatObjective : Objective
{
    public BasicUnit boss;

    public override string GetCompletionString()
    {
        return "Boss: " + boss.hp + "/" + boss.maxHp;
    }

    public override string GetObjectiveString()
    {
        return "Defeat The Boss!";
    }

    void Update()
    {
        if (boss.isDead && !isCompleted)
        {
            isCompleted = true;

            OnObjectiveComplete?.Invoke();
        }
    }
}
