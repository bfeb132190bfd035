/// <summary>
/// A stat that a display can follow, such as a unit's hp or a UnitResource.
/// </summary>
public interface LinkableStat
{
    float GetMaxStat(int statId);
    float GetStat(int statId);
}
