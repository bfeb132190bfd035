/*
 * At Start, sets up the player upgrader first and then the hp bar, in that fixed order.
 */
using UnityEngine;

public class StartInSequence : MonoBehaviour
{
    public PlayerUpgrader upgrade;
    public ObjectBarDisplay hpBar;

    void Start()
    {
        upgrade.Setup();
        hpBar.Setup();
    }
}
