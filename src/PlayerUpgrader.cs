/*
 * Reskins the player and rewrites its stats from the upgrade levels and equipped power held by
 * DataCarrier. Setup is not a Unity message, so it runs only when another component calls it;
 * clearing setupStats limits it to the sprite swaps.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerUpgrader : MonoBehaviour
{
    [Header("Visual Targets")]
    public List<SpriteRenderer> mainSprites;
    public SpriteRenderer gunBotSprite;
    public SpriteRenderer gunTopSprite;

    [Header("Primary Stats")]
    public PlayerUnitController powerControl;
    public BasicUnit player;
    public CooldownCondition gunFireRate;
    public LaunchProjectileAction gunDamage;

    [Header("Powers")]
    public Ability shieldAbility;
    public BarrierAction shieldPower;
    public CooldownCondition shieldCd;

    public Ability boostAbility;
    public CooldownModAction boostPower;
    public CooldownCondition boostCd;

    public Ability rocketAbility;
    public MultiLaunchProjectileAction rocketPower;

    [Space()]
    public bool setupStats = true;

    public void Setup()
    {
        string setName = "megastar" + DataCarrier.instance.upgradesD["health"].data.ToString();
        // Each main renderer takes the sprite in that set named after its own object.
        mainSprites.ForEach(t => t.sprite = DataStore.instance.GetSprite(setName, t.name));

        string botSet = "gun" + DataCarrier.instance.upgradesD["firerate"].data.ToString();
        gunBotSprite.sprite = DataStore.instance.GetSprite(botSet, gunBotSprite.name);

        string topSet = "gun" + DataCarrier.instance.upgradesD["damage"].data.ToString();
        gunTopSprite.sprite = DataStore.instance.GetSprite(topSet, gunTopSprite.name);

        if(setupStats == true)
        {
            // Health level 2 gives 60 + 20 = 80, and hp is refilled to that maximum.
            player.maxHp = 60 + 10 * DataCarrier.instance.upgradesD["health"].data;
            player.hp = player.maxHp;

            // Each fire-rate level shortens the shot cooldown by 0.02 seconds: level 3 gives 0.18
            // - 0.06 = 0.12.
            gunFireRate.cooldown = 0.18f - 0.02f * DataCarrier.instance.upgradesD["firerate"].data;
            gunDamage.bonusDamage = 1 + DataCarrier.instance.upgradesD["damage"].data;

            // An equipped power other than these three names leaves powerControl.power as already
            // assigned.
            if(DataCarrier.instance.equippedD["power"].data == "shield")
            {
                powerControl.power = shieldAbility;
            }

            if (DataCarrier.instance.equippedD["power"].data == "boost")
            {
                powerControl.power = boostAbility;
            }

            if (DataCarrier.instance.equippedD["power"].data == "rocket")
            {
                powerControl.power = rocketAbility;
            }

            shieldPower.duration = 5 + 2 * DataCarrier.instance.upgradesD["shield"].data;
            // Level 1 gives a 7-second shield and a 7.2-second cooldown, so the cooldown stays 0.2
            // seconds longer than the effect.
            shieldCd.cooldown = shieldPower.duration + 0.2f;

            boostPower.duration = 15 + 2 * DataCarrier.instance.upgradesD["boost"].data;
            boostCd.cooldown = boostPower.duration + 0.2f;

            rocketPower.projectileAmount = 10 + 2 * DataCarrier.instance.upgradesD["rocket"].data;
        }
    }
}
