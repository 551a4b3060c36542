/*
 * Runs the main menu. Start loads saved progress, shows the main menu canvas, syncs the sound
 * icon, money text and level buttons, then fetches a banner from bannerServerURL. Progress lives
 * in PlayerPrefs: lvl_N is -1 for a locked level and 0 or more for an unlocked one with that many
 * stars, and gfGame writes these after a win. A rewarded ad started from the add-money button pays
 * addMoneys once it is watched to the end. The level menu loads the game scene only for unlocked
 * levels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class gfMenu : MonoBehaviour 
{
	public Canvas canvasMainMenu;
	public Canvas canvasLevelMenu;
    public Canvas canvasBanner;

    public Image uiBannerImg;
	public Text uiMoneyTxt;

	public GameObject btnReviewApp;
	public GameObject btnMoreApps;
	public GameObject btnStore;
	public GameObject uiSndOnImg;
	public GameObject uiSndOffImg;

    public string gamePackageName;
    public string gameAccountName;
	public AudioSource[] snd;

    public string bannerServerURL = string.Empty;
    string bannerAppURL = string.Empty;

	[System.Serializable]
	public class PlayerInfo
	{
		public int score;
		public int money;
		public int snd;
		public int selectedLevel;
		public int[] levels;
	}

	public PlayerInfo playerInfo;
	public int[] storeCost;
	public GameObject[] uiStoreButtons;
	public RectTransform addMoneyBtn;
	public int addMoneys;

	public bool hasLevels;
	public int levelNum;
	public GameObject[] lvlBtns;
	public Sprite lvlOpen;
	public Sprite lvlLock;
	public Sprite[] starsImg;
    bool _adCanShowAd = true;
    bool _adCanShowRewAd = true;

	float _time;
    int no_ads;
    void Start()
	{
		LoadPlayerInfo ();
        // Shows the main menu; this also plays the click sound once when the scene starts.
        BtnMainMenu();
		SetSndIcon ();
		SetMoneyText ();
		SetLevelBtn ();
		Time.timeScale = 1;
        btnStore.SetActive(false);
        LoadBanner();
	}
	void Update()
	{
		_time += Time.deltaTime;

		// Tries one interstitial 5 s after the menu opens; setting _adFirst to -1000 pushes the
		// next attempt about 1005 s away.
		_adFirst += Time.deltaTime;
		if (_adFirst > 5) 
		{
			if (_adCanShowAd)
			{
				ShowAd ();
				_adFirst = -1000;
			}
		}

		// Pulses the add-money button between scale 1 and 1.2; Abs keeps it from shrinking below
		// 1.
		float scale=1 + System.Math.Abs(Mathf.Sin (_time * 10) * 0.2f);
		addMoneyBtn.localScale = new Vector3 (scale,scale,1); 

        if (!_adCanShowRewAd) _adCanShowRewAd = true;

        if (!_adCanShowAd)
        {
            _adTime += Time.deltaTime;
            if (_adTime > 60) _adCanShowAd = true;
        }
        
	}

    float _adTime;
    float _adFirst;

    /// <summary>
    /// Only a finished video pays out: money grows by addMoneys, the text refreshes and the total
    /// is saved at once.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                playerInfo.money += addMoneys;
                SetMoneyText();
                SavePlayerInfo();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    
    public void ShowAd()
    {
        if (_adCanShowAd)
        {
            if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
        }
    }
    public bool ShowRewAd()
    {
        bool retValue = false;
        if (_adCanShowRewAd)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };

                Advertisement.Show("rewardedVideo", options);
                retValue = true;
            }
        }
        return retValue;
    }

    void SndPlay(int id)
	{
		snd [id].Play ();
	}

	/// <summary>
	/// On a fresh install level 0 reads 0 (open) and the others read -1 (locked); levelNum must be
	/// at least 1. The values are saved straight back, so every lvl_N key exists.
	/// </summary>
	void LoadPlayerInfo()
	{ 
		playerInfo = new PlayerInfo ();

		playerInfo.score = PlayerPrefs.GetInt ("score", 0);
		playerInfo.money = PlayerPrefs.GetInt ("money", 0);
		playerInfo.snd = PlayerPrefs.GetInt ("snd", 1);
		playerInfo.selectedLevel = PlayerPrefs.GetInt ("selectedLevel", 0);

		playerInfo.levels = new int[levelNum];
		playerInfo.levels [0] = PlayerPrefs.GetInt ("lvl_0",0);
		for (int i = 1; i < levelNum; i++) 
		{
			playerInfo.levels [i] = PlayerPrefs.GetInt ("lvl_" + i.ToString (), -1);
		}

		foreach (AudioSource a in snd) 
		{
			a.volume = playerInfo.snd;
		}
		SavePlayerInfo ();
	}
	void SavePlayerInfo()
	{
		PlayerPrefs.SetInt ("score", playerInfo.score);
		PlayerPrefs.SetInt ("money", playerInfo.money);
		PlayerPrefs.SetInt ("snd", playerInfo.snd);
		PlayerPrefs.SetInt ("selectedLevel", playerInfo.selectedLevel);
		for (int i = 0; i < levelNum; i++)
		{
			PlayerPrefs.SetInt ("lvl_" + i.ToString (), playerInfo.levels[i]);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// id must be below levelNum. Only an unlocked level becomes selectedLevel and loads, and
	/// gfGame uses that key to pick which lvl_N entries to update.
	/// </summary>
	public void LevelOpenById(int id)
	{
        SndPlay(0);
		if (playerInfo.levels [id] >= 0) 
		{
			playerInfo.selectedLevel = id;
			SavePlayerInfo ();
			Application.LoadLevel ("game");
		} 
	}

	void SetLevelBtn()
	{
		// Buttons at or past levelNum always show as locked.
		for (int i = 0; i < lvlBtns.Length; i++) 
		{
			if (i < levelNum) 
			{
				SetBtn (lvlBtns [i], playerInfo.levels [i]);
			} 
			else 
			{
				SetBtn (lvlBtns [i], -1);
			}
		}
	}
	/// <summary>
	/// Below 0 shows the lock sprite, clears the number and hides the star child. Otherwise the
	/// button shows the open sprite and starsImg[stars], leaving the number text and star
	/// visibility as set in the scene.
	/// </summary>
	void SetBtn(GameObject btn,int stars)
	{
		if (stars < 0) 
		{
			btn.transform.FindChild ("lvl_num").GetComponent<Text> ().text = string.Empty;
			btn.GetComponent<Image> ().sprite = lvlLock;
			btn.transform.FindChild ("star").gameObject.SetActive (false);
		} 
		else 
		{
			btn.GetComponent<Image> ().sprite = lvlOpen;
			btn.transform.FindChild ("star").GetComponent<Image> ().sprite = starsImg [stars];
		}
	}
	void SetSndIcon()
	{
		if (playerInfo.snd == 1) 
		{
			uiSndOnImg.SetActive (true);
			uiSndOffImg.SetActive (false);
		} 
		else 
		{
			uiSndOnImg.SetActive (false);
			uiSndOffImg.SetActive (true);
		}
	}
	void SetMoneyText()
	{
		uiMoneyTxt.text = playerInfo.money.ToString();
		// The money label also needs a child Text, which gets the same value.
		uiMoneyTxt.transform.GetChild (0).GetComponent<Text>().text = playerInfo.money.ToString();
	}

	void LoadBanner()
    {
        if (no_ads != 1)
        {
            StartCoroutine("ShowBanner");
        }
    }

    /// <summary>
    /// Makes three requests in sequence. From the config file only the digits are kept, and one is
    /// picked at random, so each id is one digit: "3, 7" gives "37" and picks 3 or 7, while "12"
    /// would mean ids 1 and 2. The link text and PNG for that id are then fetched and the banner
    /// canvas is shown. It stops if the config has no digits.
    /// </summary>
    IEnumerator ShowBanner()
	{
		int bannerId = 0;

		WWW wwwBanId = new WWW (bannerServerURL + "config/" + gamePackageName + ".txt");
		yield return wwwBanId;
		string bannerIds = new string(Array.FindAll(wwwBanId.text.ToCharArray(), char.IsDigit));
		if (bannerIds.Length == 0) yield break;

        bannerId = int.Parse(bannerIds[UnityEngine.Random.Range(0,bannerIds.Length)].ToString());

        Debug.Log (bannerIds);

		WWW wwwLinkId = new WWW (bannerServerURL + "link/" + bannerId.ToString () + ".txt");
		yield return wwwLinkId;
		bannerAppURL = wwwLinkId.text;

        Debug.Log (bannerAppURL);

		WWW www= new WWW (bannerServerURL + "img/"+bannerId.ToString ()+".png");
		yield return www;

		uiBannerImg.sprite = Sprite.Create (www.texture,new Rect(0,0,www.texture.width,www.texture.height),new Vector2(0.5f,0.5f));

        canvasBanner.enabled=true;
	}
	
	public void BtnExit()
	{
		SndPlay (0);
        Application.Quit();
	}

	public void BtnAddMoney()
	{
        
        ShowRewAd();
	}
	public void BtnPlay()
	{
		SndPlay (0);
		if (hasLevels) 
		{
			canvasLevelMenu.enabled = true;
			canvasMainMenu.enabled = false;
		} 
		else 
		{
			Application.LoadLevel ("game");
		}
	}
	public void BtnSnd()
	{
		// Volume changes before the click plays, so the click is heard only when turning sound on.
		if (playerInfo.snd == 0) 
		{
			playerInfo.snd = 1;
			PlayerPrefs.SetInt ("snd", 1);
		} 
		else 
		{
			playerInfo.snd = 0;
			PlayerPrefs.SetInt ("snd", 0);
		}
		foreach (AudioSource a in snd) 
		{
			a.volume = playerInfo.snd;
		}
		SndPlay (0);
		SetSndIcon ();
	}
	public void BtnMainMenu()
	{
		canvasMainMenu.enabled = true;
		canvasLevelMenu.enabled = false;
		SndPlay (0);
	}
	public void BtnLeaderboard()
	{
        
    }
	public void BtnStore()
	{
		SndPlay (0);
		// Saves first so the store scene reads current values.
		SavePlayerInfo ();
		Application.LoadLevel ("store");
	}
	public void BtnReviewApp()
	{
        Application.OpenURL("market://details?id=" + gamePackageName);
        SndPlay (0);
    }
	public void BtnMoreApps()
	{
        Application.OpenURL("market://search?q=pub:" + gameAccountName);
        SndPlay (0);
    }
	/// <summary>
	/// Opens the store page for the id fetched in ShowBanner and hides the banner.
	/// </summary>
	public void BtnBanner()
	{
        Debug.Log("OPEN");
        Application.OpenURL("market://details?id=" + bannerAppURL);
        canvasBanner.enabled=false;
	}
}
