/*
 * Shows an item's level, price and equipped mark, and sends buy and equip requests to the shop's
 * shared instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public string itemName;
    public int itemLevel;
    public int itemMaxLevel;
    public int itemPrice;

    public Text levelText;
    public Text priceText;
    public GameObject equippedMark;

    public void Setup(string equippedPower)
    {
        levelText.text = itemLevel + "/" + itemMaxLevel;
        // Level 5 of 5 shows MAX instead of a price.
        priceText.text = itemLevel < itemMaxLevel ? itemPrice.ToString() : "MAX";

        //Only powers have a mark
        if(equippedMark != null)
        {
            equippedMark.SetActive(itemName == equippedPower);
        }
    }

    public void Buy()
    {
        // Buying at max level does nothing, matching the MAX price text.
        if(itemLevel < itemMaxLevel)
        {
            ShopOverseer.instance.BuyItem(itemName, itemPrice);
        }
    }

    public void Equip()
    {
        ShopOverseer.instance.EquipItem(itemName);
    }
}
