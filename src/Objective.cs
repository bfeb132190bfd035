/*
 * Base for mission goals: subclasses set isCompleted or isFailed and raise the matching event,
 * which PrimaryOverseer handles.
 */
using UnityEngine;

public abstract class Objective : MonoBehaviour
{
    public bool isCompleted;
    public bool isFailed;

    public SimpleEvent OnObjectiveComplete;
    public SimpleEvent OnObjectiveFailed;

    public abstract string GetObjectiveString();
    public abstract string GetCompletionString();
}
