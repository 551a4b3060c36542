/*
 * Runs the in-level flow. On Start it loads saved settings from PlayerPrefs, shows only the game
 * canvas and resumes time. FinishLevel switches to the win or lose canvas and records the star
 * result, and the pause buttons freeze and restore Time.timeScale. It shares the PlayerPrefs keys
 * score, money, snd, selectedLevel and lvl_N with gfMenu. Interstitial ads are held back by a
 * 60-second cooldown that Update counts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gfGame : MonoBehaviour 
{
    [System.Serializable]
	public class PlayerInfo
	{
		/// <summary>
		/// In-memory copy of saved values; snd is 1 or 0 and is used directly as AudioSource
		/// volume.
		/// </summary>
		public int score;
		public int money;
		public int snd;
		public int storeSelectedContent;
		public int selectedLevel;
	}

    private static gfGame _instance;
    public static gfGame Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }
    
    public Canvas canvasGame;
    public Canvas canvasWin;
    public Canvas canvasLose;
    public Canvas canvasPause;
    public PlayerInfo playerInfo;
    public AudioSource[] snd;
    public bool isPlay;
    public Sprite[] stars;
    public Image starsImg;

    /// <summary>
    /// Shows an interstitial only when no_ads is not 1, the cooldown has expired and the placement
    /// is ready. Showing one restarts the 60-second timer.
    /// </summary>
    public void ShowAd()
    {
        if (no_ads != 1)
        {
            if (_adCanShowAd)
            {
                if (Advertisement.IsReady("video"))
                {
                    Advertisement.Show("video");
                    _adCanShowAd = false;
                    _adTime = 0;
                }
            }
        }
    }

    bool _adCanShowAd = true;
    bool _adCanShowRewAd = true;

    float _adTime;
    float _adFirst;
    int no_ads;

    /// <summary>
    /// True only means the rewarded video was requested; the outcome arrives later in
    /// HandleShowResult, which here only logs it.
    /// </summary>
    public bool ShowRewAd()
    {
        bool retValue=false;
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

    void Start()
    {
        LoadPlayerInfo();
        HideAllCanvas();
        canvasGame.enabled=true;
        isPlay = true;
        Time.timeScale = 1;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void Update()
    {
        if (!_adCanShowRewAd) _adCanShowRewAd = true;
        // Time.deltaTime is 0 while paused, so the cooldown does not advance during a pause.
        if (!_adCanShowAd)
        {
            _adTime += Time.deltaTime;
            if (_adTime > 60) _adCanShowAd = true;
        }
    }

    void LoadPlayerInfo()
    {
        playerInfo = new PlayerInfo();
        playerInfo.score = PlayerPrefs.GetInt("score", 0);
        playerInfo.money = PlayerPrefs.GetInt("money", 0);
        playerInfo.snd = PlayerPrefs.GetInt("snd", 1);

        playerInfo.storeSelectedContent = PlayerPrefs.GetInt("selectedContent", 0);
        playerInfo.selectedLevel = PlayerPrefs.GetInt("selectedLevel", 0);

        foreach (AudioSource a in snd)
        {
            a.volume = playerInfo.snd;
        }

        Debug.Log("Loaded level id = " + playerInfo.selectedLevel.ToString());
        Debug.Log("Store selected content id= " + playerInfo.storeSelectedContent.ToString());

        foreach (AudioSource a in snd)
        {
            a.volume = playerInfo.snd;
        }
    }
    void SavePlayerInfo()
    {
        PlayerPrefs.SetInt("score", playerInfo.score);
        PlayerPrefs.SetInt("money", playerInfo.money);
        PlayerPrefs.SetInt("snd", playerInfo.snd);
        PlayerPrefs.SetInt("selectedContent", playerInfo.storeSelectedContent);
        PlayerPrefs.SetInt("selectedLevel", playerInfo.selectedLevel);
        PlayerPrefs.Save();
    }

    void HideAllCanvas()
    {
        canvasGame.enabled = false;
        canvasWin.enabled = false;
        canvasLose.enabled = false;
        canvasPause.enabled = false;
    }

	/// <summary>
	/// Example: with selectedLevel 2, result 3 and stored lvl_2 = 1, lvl_2 becomes 3. If lvl_3
	/// reads -1 it becomes 0, which gfMenu shows as unlocked with no stars. A lower result keeps
	/// the stored best.
	/// </summary>
	public void FinishLevel(int result) // result: <0 - fail         0-3 - stars on win
	{
        ShowAd();

		HideAllCanvas();
		if (result < 0) 
		{
			canvasLose.enabled = true;
		} 
		else 
		{
			canvasWin.enabled = true;

			int oldResult = PlayerPrefs.GetInt ("lvl_" + playerInfo.selectedLevel.ToString (), -1); // reading old result (or <0 if no result)
            if (result > oldResult)
            {
                PlayerPrefs.SetInt("lvl_" + playerInfo.selectedLevel.ToString(), result); // saving new result
            }

            int openedLevel = PlayerPrefs.GetInt("lvl_" + (playerInfo.selectedLevel+1).ToString(), -1); // reading next level state (or <0 if locked)
            if (openedLevel < 0) PlayerPrefs.SetInt("lvl_" + (playerInfo.selectedLevel + 1).ToString(), 0);
            SavePlayerInfo ();

			// result indexes stars directly, so the array needs an entry for every win result.
			starsImg.sprite = stars[result];
		}
	}

	public void BtnReplay()
	{
		// Reloads the current scene; Start then resets the canvases and timeScale.
		Application.LoadLevel (Application.loadedLevel);
	}
	public void BtnMainMenu()
	{
		Application.LoadLevel("menu");
	}
	public void BtnPauseOn()
	{
		snd [0].Play ();
		// Freezes everything driven by scaled time until BtnPauseOff sets it back to 1.
		Time.timeScale = 0;
        isPlay = false;
		HideAllCanvas ();
		canvasPause.enabled=true;

        // About a 40% chance per pause of trying an interstitial; ShowAd still applies its own
        // checks.
        if(UnityEngine.Random.Range(0f,1f)>0.6f) ShowAd();
	}
	public void BtnPauseOff()
	{
		snd [0].Play ();
		Time.timeScale = 1;
        isPlay = true;
		HideAllCanvas ();
		canvasGame.enabled=true;
	}
}
