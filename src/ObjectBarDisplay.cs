using UnityEngine;

public class ObjectBarDisplay : MonoBehaviour
{
    public GameObject target;
    public int statId;
    public Transform bar;

    private LinkableStat stat;
    private float maxStat;

    //Called after the target's stats are set up, so the bar reads the upgraded maximum
    public void Setup()
    {
        stat = target.GetComponent<LinkableStat>();
        maxStat = stat.GetMaxStat(statId);
    }

    void Update()
    {
        bar.localScale = new Vector3(stat.GetStat(statId) / maxStat, bar.localScale.y, bar.localScale.z);
    }
}
