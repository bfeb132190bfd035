/// <summary>
/// This component is sorta like a secondary element of "health" that the unit can modify in various ways.
/// Common example is "energy" or "special meter", which exists as a UnitResource "managed" by an ability
/// such as a special attack
/// </summary>
public class UnitResource : UnityEngine.MonoBehaviour, LinkableStat
{
    public string resourceName;
    public float amount;
    public float maxAmount;

    public NumberParamEvent OnUseResource;

    public bool UseResource(float useAmount)
    {
        // A request above the current amount takes nothing and returns false. An equal amount is
        // allowed and empties the resource.
        if(useAmount > amount)
        {
            return false;
        }
        else
        {
            amount -= useAmount;
            OnUseResource?.Invoke(useAmount);
            return true;
        }
    }

    public void GainResource(float gainAmount)
    {
        // Only the upper bound is clamped, so a negative gain can take amount below zero.
        amount += gainAmount;

        if(amount > maxAmount)
        {
            amount = maxAmount;
        }
    }

    /// <summary>
    /// statId is ignored, and both getters report this single resource.
    /// </summary>
    public float GetMaxStat(int statId)
    {
        return maxAmount;
    }

    public float GetStat(int statId)
    {
        return amount;
    }
}
