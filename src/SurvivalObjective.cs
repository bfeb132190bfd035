/*
 * Completes once the overseer's gameTime reaches requiredTime and fires OnObjectiveComplete once.
 * Because gameTime runs on scaled time, paused time does not count. Both strings show the required
 * time formatted by FloatToTimeString.
 */
using UnityEngine;

public class SurvivalObjective : Objective
{
    public float currentTime;
    public float requiredTime;

    public override string GetCompletionString()
    {
        return "Target Time: " + FloatToTimeString.Convert(requiredTime);
    }

    public override string GetObjectiveString()
    {
        return "Survive for " + FloatToTimeString.Convert(requiredTime);
    }

    void Update()
    {
        currentTime = PrimaryOverseer.instance.gameTime;

        if(currentTime >= requiredTime && !isCompleted)
        {
            isCompleted = true;

            OnObjectiveComplete?.Invoke();
        }
    }
}
