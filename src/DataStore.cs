/*
 * Keeps one store across scene loads: the first instance survives and prepares its sprite sets'
 * lookups, and later copies destroy their own objects. GetSprite finds a set by name, then a part
 * in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataStore : MonoBehaviour
{
    public string selectedScene;
    public List<IntSeriesData> priceList;
    public List<SpriteSetData> spriteSets;

    public static DataStore instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            foreach (SpriteSetData set in spriteSets)
            {
                set.InitializeDictionary();
            }

            return;
        }
        Destroy(gameObject);
    }

    public Sprite GetSprite(string setName, string partName)
    {
        return spriteSets.Find(f => f.setName == setName).partsD[partName];
    }
}
