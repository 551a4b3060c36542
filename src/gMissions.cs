/*
 * Runs a mission scene from one per-scene singleton. It loads money and XP from PlayerPrefs and
 * builds the six mission objects. Each frame it ticks the message queue, every mission, the
 * mission badge pulse and the guide arrow, in that order. UI buttons reach missions through thin
 * forwarding methods such as M1_T1 or M5_T. Other scripts use Instance, set in Awake, to queue
 * text with MSG, change the badge with SetMission and animate the XP panel with SetXp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gMissions : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this, so if two instances exist, the one that wakes last wins.
    /// </summary>
    private static gMissions _instance;
    public static gMissions Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public Player player;

    public GameObject transporter;
    public GameObject tracktor;
    public GameObject combine;

    public GameObject BTN_CAR1;
    public GameObject BTN_CAR2;
    public GameObject BTN_CAR3;

    public GameObject XPPANEL;
    public Text xpText;
    public Image xpImage;
    /// <summary>
    /// XP value the bar last finished animating to; XpUpdate lerps from it and sets it to player.xp
    /// when done.
    /// </summary>
    public int oldXp;
    public float xpA;

    private void Start()
    {
        LoadPlayer();

        // Missions are created here, so they exist before the first Update calls Update on each of
        // them; only mission1 gets a Start call.
        mission1 = new Mission1();
        mission1.Start();

        mission2 = new Mission2();

        mission3 = new Mission3();

        mission4 = new Mission4();

        mission5 = new Mission5();

        mission6 = new Mission6();
    }

    private void Update()
    {
        MSG_Update();
        mission1.Update();
        mission2.Update();
        mission3.Update();
        mission4.Update();
        mission5.Update();
        mission6.Update();
        MMUpdate();
        ArrowUpdate();
    }

    /// <summary>
    /// Call after player.xp changes. The panel pops to 1.25 over 0.15 s and back over 0.2 s, the
    /// text shows xp divided by ten with integer division (37 shows 3), and the bar animation
    /// starts.
    /// </summary>
    public void SetXp()
    {
        iTween.ScaleTo(XPPANEL, iTween.Hash("x", 1.25f,"y", 1.25f,"time",0.15f,"delay",0, "easetype", iTween.EaseType.easeInCubic));
        iTween.ScaleTo(XPPANEL, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "delay", 0.15f, "easetype", iTween.EaseType.easeOutCubic));
        xpText.text = (player.xp / 10).ToString();
        StartCoroutine("XpUpdate");
    }

    /// <summary>
    /// Lerps the bar over about one second of frames. If XP crosses a multiple of ten, e.g. oldXp 8
    /// to xp 13, the fill runs straight from 0.8 down to 0.3, so it drops on every frame and the
    /// panel is shaken on every one of them.
    /// </summary>
    IEnumerator XpUpdate()
    {
        for (float i = 0; i <= 1; i += Time.deltaTime)
        {
            float oldFill = xpImage.fillAmount;
            xpImage.fillAmount = Mathf.Lerp(XpFill(oldXp), XpFill(player.xp), i);
            float newFill = xpImage.fillAmount;
            if(newFill<oldFill) iTween.ShakeScale(XPPANEL,new Vector3(0.25f,0.25f,0),0.25f);

            yield return null;
        }
        oldXp = player.xp;
    }

    /// <summary>
    /// Fraction of the current ten-XP step: xp 37 gives 7 / 10 = 0.7, and any exact multiple of ten
    /// gives 0.
    /// </summary>
    float XpFill(float xp)
    {
        return (xp % 10) / 10;
    }

    void LoadPlayer()
    {
        player = new Player();

        // Keys p_money and p_xp differ from those used by gfGame and gfMenu; AddXp and AddMoney
        // change only the in-memory values.
        player.money = PlayerPrefs.GetInt("p_money", 0);
        player.xp = PlayerPrefs.GetInt("p_xp", 0);
    }

    void AddXp(int add)
    {
        player.xp += add;
    }

    void AddMoney(int add)
    {
        player.money += add;
    }

    /// <summary>
    /// Each Select method first reports the choice to mission1. It then sends Select to the chosen
    /// vehicle and UnSelect to the other two, and passes the chosen object to the main camera.
    /// </summary>
    public void SelectTracktor()
    {
        M1_T1();
        tracktor.SendMessage("Select");
        transporter.SendMessage("UnSelect");
        combine.SendMessage("UnSelect");
        Camera.main.SendMessage("Select", tracktor);
    }
    public void SelectTransporter()
    {
        M1_T2();
        tracktor.SendMessage("UnSelect");
        transporter.SendMessage("Select");
        combine.SendMessage("UnSelect");
        Camera.main.SendMessage("Select", transporter);
    }
    public void SelectCombine()
    {
        M1_T3();
        tracktor.SendMessage("UnSelect");
        transporter.SendMessage("UnSelect");
        combine.SendMessage("Select");
        Camera.main.SendMessage("Select", combine);
    }

    /// <summary>
    /// First-in-first-out queue; entry 0 is the one on screen and is removed only after it has been
    /// hidden.
    /// </summary>
    [SerializeField]
    public List<string> MSG_str;
    public Text msgText;
    public GameObject PanelMSG;
    bool msgCanShow = true;

    void MSG_Update()
    {
        // StartCoroutine runs ShowMSG up to its first yield at once, so msgCanShow is false before
        // the next frame checks it, and only one message shows at a time.
        if (MSG_str.Count > 0 && msgCanShow) StartCoroutine("ShowMSG");
    }

    public void MSG(string text)
    {
        MSG_str.Add(text);
    }

    /// <summary>
    /// Each message lasts about 4.5 s: the panel springs open during the 4-second wait, then
    /// shrinks for 0.5 s before the text is cleared.
    /// </summary>
    IEnumerator ShowMSG()
    {
        msgCanShow = false;
        iTween.ScaleTo(PanelMSG, iTween.Hash("x", 1f, "y", 1f, "time", 0.5, "easetype", iTween.EaseType.spring));
        msgText.enabled = true;
        msgText.text = MSG_str[0];
        yield return new WaitForSeconds(4);
        iTween.ScaleTo(PanelMSG, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easetype", iTween.EaseType.spring));
        yield return new WaitForSeconds(0.5f);
        msgText.enabled = false;
        msgText.text = string.Empty;
        MSG_str.RemoveAt(0);

        msgCanShow = true;
    }

    public Mission1 mission1;

    public void M1_T1()
    {
        mission1.Task1();
    }
    public void M1_T2()
    {
        mission1.Task2();
    }
    public void M1_T3()
    {
        mission1.Task3();
    }

    public Mission2 mission2;
    public GameObject M2_trigger;
    public void M2_T1()
    {
        mission2.Task1();
    }

    public Mission3 mission3;
    public void M3_T()
    {
        mission3.Task();
    }

    public Mission4 mission4;
    public void M4_T()
    {
        mission4.Task();
    }

    public Mission5 mission5;
    public GameObject m5_startFrom;
    public GameObject m5_finish;
    public void M5_PRESET()
    {
        m5_startFrom.SetActive(true);
    }
    public void M5_T()
    {
        mission5.Task();
    }
    public Mission6 mission6;
    public void M6_T()
    {
        mission6.Task();
    }

    #region MM MISSION MENU
    public GameObject MM;
    public string mm_missionInfo;
    public GameObject mm_panel;
    public Text mm_text1;
    public Text mm_text2;

    bool mmIsShow;

    public int mm_missionId=1;
    /// <summary>
    /// True while MMUpdate pulses the badge; MM_Show stops it and SetMission restarts it.
    /// </summary>
    bool mmScaler=true;
    float mmTime;

    public void MM_Show()
    {
        mmIsShow = !mmIsShow;
        mm_panel.SetActive(mmIsShow);
        iTween.ShakeScale(MM, new Vector3(0.1f, 0.1f, 0), 0.25f);
        mmScaler = false;
    }

    IEnumerator MM_Anim()
    {
        iTween.ScaleTo(MM, iTween.Hash("x",0f,"y",0f,"time",0.25f, "easetype", iTween.EaseType.spring));
        yield return new WaitForSeconds(0.5f);
        iTween.ScaleTo(MM, iTween.Hash("x", 1f, "y", 1f, "time", 0.25, "easetype", iTween.EaseType.spring));
    }

    /// <summary>
    /// Id 3 shows "MISSION 3". This also closes the details panel, restarts the pulse, and shrinks
    /// and regrows the badge.
    /// </summary>
    public void SetMission(int missionId, string missionInfo)
    {
        mmScaler = true;
        StartCoroutine("MM_Anim");
        mmIsShow = false;
        mm_panel.SetActive(mmIsShow);

        mm_missionId = missionId;
        mm_missionInfo = missionInfo;

        mm_text1.text = "MISSION "+mm_missionId.ToString();
        mm_text2.text = mm_missionInfo;
    }

    void MMUpdate()
    {
        if (mmScaler)
        {
            mmTime += Time.deltaTime;
            // Scale swings between 0.925 and 1.075 with a period of 2π/15, about 0.42 s.
            float scale = Mathf.Sin(mmTime * 15) * 0.075f + 1;
            MM.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
    #endregion
    #region ARROW
    public GameObject plow;
    public GameObject arrow;
    public Transform target;
    /// <summary>
    /// SetActive is called only when the arrow's state must change; while a target exists, the
    /// arrow is turned toward it each frame.
    /// </summary>
    public void ArrowUpdate()
    {
        if (target == null )
        {
            if(arrow.activeInHierarchy) arrow.SetActive(false);
        }
        else
        {
            if (!arrow.activeInHierarchy) arrow.SetActive(true);
            arrow.transform.LookAt(target);
        }
    }
    #endregion
}
