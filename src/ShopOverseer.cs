/*
 * Runs the upgrade shop for the selected mission. LoadData redraws everything from DataCarrier and
 * DataStore: the mission title, the credit balance, and each item's level, cap, next price and
 * equipped state. Buying, equipping and rewards change DataCarrier first and then call LoadData. A
 * reward video is requested at Start; its loaded and rewarded callbacks only set flags, which
 * Update turns into the button change and a 500-credit grant.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopOverseer : MonoBehaviour
{
    //Vars
    public Text creditsText;
    public Text missionText;
    public List<ShopItem> items;
    public static ShopOverseer instance;
    public PlayerUpgrader upgrader;
    public Transform messageSpawnPoint;
    public ParticleSystem upgradeEffect;
    public AudioSource soundPlayer;
    public AudioClip upgradeSuccessSound;
    public AudioClip upgradeFailedSound;

    public CanvasGroup videoButton;
    /// <summary>
    /// These flags are set by the ad callbacks and cleared in Update once they have been handled.
    /// </summary>
    private bool videoReady;
    private bool videoRewarded;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            return;
        }
        Destroy(gameObject);
    }

    void Start()
    {
        LoadData();
        AdsManager.instance.RequestRewardBasedVideo();
        AdsManager.instance.rewardBasedVideo.OnAdLoaded += ReadyVideoBtn;
        AdsManager.instance.rewardBasedVideo.OnAdRewarded += AddMoney;
    }
    //Methods
    //Loads all data, every time something happens - none: reload
    public void LoadData()
    {
        missionText.text = DataStore.instance.selectedScene;

        // Names starting with 'M' become titles, so "M3" turns into "3", then "03", then "Mission
        // 03". Other names are shown unchanged.
        if(missionText.text[0] == 'M')
        {
            missionText.text = missionText.text.Remove(0, 1);
            missionText.text = missionText.text.PadLeft(2, '0');
            missionText.text = "Mission " + missionText.text;
        }

        creditsText.text = DataCarrier.instance.currencyD["credits"].data.ToString();

        foreach (ShopItem item in items)
        {
            item.itemLevel = DataCarrier.instance.upgradesD[item.itemName].data;
            item.itemMaxLevel = DataCarrier.instance.upgradesD[item.itemName].dataLimit;

            IntSeriesData priceData = DataStore.instance.priceList.Find(f => f.seriesName == item.itemName);

            // The price is looked up by the current level, so level 2 shows numbers[2]. The list
            // needs an entry for every level up to and including itemMaxLevel.
            item.itemPrice = priceData.numbers[item.itemLevel];

            item.Setup(DataCarrier.instance.equippedD["power"].data);
        }

        upgrader.Setup();
    }

    //Purchase selected item
    public void BuyItem(string itemName, int itemPrice)
    {
        // UseCurrency deducts and saves only when the cost is affordable, so a failed purchase
        // changes no data.
        if(DataCarrier.instance.UseCurrency("credits", itemPrice))
        {
            DataCarrier.instance.AddUpgrade(itemName, 1);
            LoadData();
            upgradeEffect.Play();
            soundPlayer.PlayOneShot(upgradeSuccessSound);
        }
        else
        {
            MessageManager.Instance.DisplayMessage(messageSpawnPoint.position, "Not enough credits", Color.red);
            soundPlayer.PlayOneShot(upgradeFailedSound);
        }
    }

    //Equip powerup
    public void EquipItem(string itemName)
    {
        DataCarrier.instance.EquipItem("power", itemName);
        upgradeEffect.Play();
        soundPlayer.PlayOneShot(upgradeSuccessSound);
        LoadData();
    }

    public void StartGame()
    {
        SceneChanger.instance.LoadScene(DataStore.instance.selectedScene);
    }

    //Used for Back button
    public void Back()
    {
        SceneChanger.instance.LoadScene("LevelSelect");
    }

    void Update()
    {
        // Work asked for by the ad callbacks is done here, in Update, and not inside the
        // callbacks.
        if(videoReady)
        {
            ButtonSetup();
            videoReady = false;
        }

        if(videoRewarded)
        {
            DataCarrier.instance.AddCurrency("credits", 500);
            LoadData();
            videoRewarded = false;
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    private void ReadyVideoBtn(object sender, System.EventArgs e)
    {
        videoReady = true;
    }

    private void ButtonSetup()
    {
        videoButton.alpha = 1;
        videoButton.interactable = true;
        // Removing before adding keeps a single AddMoney subscription, even though Start has
        // already added one.
        AdsManager.instance.rewardBasedVideo.OnAdRewarded -= AddMoney;
        AdsManager.instance.rewardBasedVideo.OnAdRewarded += AddMoney;
    }

    public void AddMoney(object sender, GoogleMobileAds.Api.Reward rwd)
    {
        videoRewarded = true;
    }

    public void ShowVideo()
    {
        AdsManager.instance.ShowVideo();
    }

    private void OnDestroy()
    {
        // Unsubscribing stops ad callbacks from reaching this object after it is destroyed.
        AdsManager.instance.rewardBasedVideo.OnAdLoaded -= ReadyVideoBtn;
        AdsManager.instance.rewardBasedVideo.OnAdRewarded -= AddMoney;
    }
}
