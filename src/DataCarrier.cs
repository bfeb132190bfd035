/*
 * Holds the player's lasting values (currencies, equipped items, mission progress, upgrades and
 * best values) in one object that survives scene loads, and mirrors them to PlayerPrefs. Awake
 * first records the values the scene sets as defaults, then LoadData overwrites them with saved
 * ones, then DictionarySetup indexes the same entry objects by name. Every method that changes a
 * value changes the entry in place and calls SaveData at once. Each entry's name is also its
 * PlayerPrefs key, so a name repeated across lists would share one stored value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataCarrier : MonoBehaviour
{
    public List<IntNamedData> currencies;
    public List<StringNamedData> equippedItems;
    public List<IntNamedData> missionProgress;
    public List<IntNamedData> upgrades;
    public List<IntNamedData> highs;
    public int gamesPlayed;
    public int rated;

    /// <summary>
    /// These name-keyed views hold the same objects as the lists, so a change made through either
    /// one shows in both.
    /// </summary>
    public Dictionary<string, IntNamedData> currencyD = new Dictionary<string, IntNamedData>();
    public Dictionary<string, StringNamedData> equippedD = new Dictionary<string, StringNamedData>();
    public Dictionary<string, IntNamedData> progressD = new Dictionary<string, IntNamedData>();
    public Dictionary<string, IntNamedData> upgradesD = new Dictionary<string, IntNamedData>();
    public Dictionary<string, IntNamedData> highsD = new Dictionary<string, IntNamedData>();

    // The values the scene sets, before LoadData overwrites them: WipeData falls back to these.
    private Dictionary<IntNamedData, int> intDefaults = new Dictionary<IntNamedData, int>();
    private Dictionary<StringNamedData, string> stringDefaults = new Dictionary<StringNamedData, string>();

    /// <summary>
    /// Only the first instance is kept; any later copy destroys itself in Awake.
    /// </summary>
    public static DataCarrier instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // The defaults dictionaries are keyed by the entry object, so an entry that appears
            // twice makes Add throw.
            foreach (IntNamedData item in currencies.Concat(missionProgress).Concat(highs).Concat(upgrades))
            {
                intDefaults.Add(item, item.data);
            }

            foreach (StringNamedData item in equippedItems)
            {
                stringDefaults.Add(item, item.data);
            }

            LoadData();
            // This is the only place that fills the dictionaries; a second call would throw on the
            // repeated names.
            DictionarySetup();

            return;
        }
        Destroy(gameObject);
    }

    public void DictionarySetup()
    {
        foreach (IntNamedData item in currencies)
        {
            currencyD.Add(item.name, item);
        }

        foreach (StringNamedData item in equippedItems)
        {
            equippedD.Add(item.name, item);
        }

        foreach (IntNamedData item in missionProgress)
        {
            progressD.Add(item.name, item);
        }

        foreach (IntNamedData item in upgrades)
        {
            upgradesD.Add(item.name, item);
        }

        foreach (IntNamedData item in highs)
        {
            highsD.Add(item.name, item);
        }
    }

    public void LoadData()
    {
        // Only the games count and the rated flag use fixed keys. The current value is passed as
        // the fallback, so a key that was never saved leaves the scene default in place.
        gamesPlayed = PlayerPrefs.GetInt("games", 0);
        rated = PlayerPrefs.GetInt("rated", 0);

        foreach (IntNamedData item in currencies)
        {
            item.data= PlayerPrefs.GetInt(item.name, item.data);
        }

        foreach (StringNamedData item in equippedItems)
        {
            item.data = PlayerPrefs.GetString(item.name, item.data);
        }

        foreach (IntNamedData item in missionProgress)
        {
            item.data = PlayerPrefs.GetInt(item.name, item.data);
        }

        foreach (IntNamedData item in highs)
        {
            item.data = PlayerPrefs.GetInt(item.name, item.data);
        }

        foreach (IntNamedData item in upgrades)
        {
            item.data = PlayerPrefs.GetInt(item.name, item.data);
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("games", gamesPlayed);
        PlayerPrefs.SetInt("rated", rated);

        foreach (IntNamedData item in currencies)
        {
            PlayerPrefs.SetInt(item.name, item.data);
        }

        foreach (StringNamedData item in equippedItems)
        {
            PlayerPrefs.SetString(item.name, item.data);
        }

        foreach (IntNamedData item in missionProgress)
        {
            PlayerPrefs.SetInt(item.name, item.data);
        }

        foreach (IntNamedData item in highs)
        {
            PlayerPrefs.SetInt(item.name, item.data);
        }

        foreach (IntNamedData item in upgrades)
        {
            PlayerPrefs.SetInt(item.name, item.data);
        }

        // Flushes the values to disk at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public void SetMission(string missionName, int missionLevel)
    {
        // An unknown name makes Find return null, and the next line then throws.
        IntNamedData mission = missionProgress.Find(f => f.name == missionName);

        mission.data = missionLevel;

        SaveData();
    }

    public bool SetHigh(string highName, float newHigh)
    {
        IntNamedData high = highs.Find(f => f.name == highName);

        // The comparison uses truncated whole numbers. With a stored 90 and a new 90.8, (int)90.8
        // = 90 is not greater, so nothing is saved and false is returned. True means a new record
        // was stored.
        if((int)newHigh > high.data)
        {
            high.data = (int)newHigh;
            SaveData();
            return true;
        }

        return false;
    }

    public void AddHigh(string highName, float addedHigh)
    {
        IntNamedData high = highs.Find(f => f.name == highName);

        // Any fraction of the added amount is dropped on each call.
        high.data += (int)addedHigh;

        SaveData();
    }

    public void AddCurrency(string currencyName, int amount)
    {
        IntNamedData currency = currencies.Find(f => f.name == currencyName);

        currency.data += amount;

        SaveData();
    }

    public bool UseCurrency(string currencyName, int amount)
    {
        IntNamedData currency = currencies.Find(f => f.name == currencyName);

        // Spends only when the balance covers the cost. With 300 credits and a cost of 500, it
        // returns false, and nothing changes or is saved.
        if(currency.data >= amount)
        {
            currency.data -= amount;

            SaveData();
            return true;
        }
        return false;
    }

    public void EquipItem(string equipSlot, string itemName)
    {
        StringNamedData item = equippedItems.Find(f => f.name == equipSlot);

        item.data = itemName;

        SaveData();
    }

    public void AddUpgrade(string upgradeName, int upgradeAmount)
    {
        IntNamedData upgrade = upgrades.Find(f => f.name == upgradeName);

        // Adds only while the current value is below dataLimit. SaveData runs whether or not
        // anything was added.
        if(upgrade.data < upgrade.dataLimit)
        {
            upgrade.data += upgradeAmount;
        }
        SaveData();
    }

    public bool AddGame()
    {
        gamesPlayed++;

        // rated works as a one-shot flag. On the first game where the count is 5 or more while
        // rated is 0, it becomes 1 and true is returned once; after that the method returns false.
        if(gamesPlayed >= 5 && rated == 0)
        {
            rated = 1;
            SaveData();
            return true;
        }
        SaveData();
        return false;
    }

    public void WipeData()
    {
        // DeleteAll clears every PlayerPrefs key. The defaults are then restored in place, and
        // LoadData finds no keys, so each entry keeps its default and the games count and rated
        // flag read back as 0. The dictionaries still point at the same objects and need no
        // rebuild.
        PlayerPrefs.DeleteAll();

        foreach (KeyValuePair<IntNamedData, int> item in intDefaults)
        {
            item.Key.data = item.Value;
        }

        foreach (KeyValuePair<StringNamedData, string> item in stringDefaults)
        {
            item.Key.data = item.Value;
        }

        LoadData();
    }
}
