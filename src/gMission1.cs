/*
 * Holds the player's totals and runs the first mission. Start registers it, and while it runs,
 * Update pulses each of three car buttons until its Task method marks it done and resets its
 * scale. Once all three are done, Finish pays 7 money and 3 XP and starts mission 2, which begins
 * the chain of later missions.
 */
using UnityEngine;

/// <summary>
/// Shared money and XP totals. Missions add their rewards here and then call SetXp.
/// </summary>
public class Player
{
    public int  money;
    public int  xp;
}
public class Mission1
{
    int id = 1;
    string info = "CHANGE CAR";

    public bool completed;

    bool t1, t2, t3;

    float pulseTime;

    int moneyAdd = 7;
    public bool isStarted;

	public void Start () 
    {
        Debug.Log("MISSION 1 STARTED");
        isStarted = true;
        gMissions.Instance.SetMission(id, info);
        gMissions.Instance.target = null;
	}

    public void Update()
    {
        if (!completed && isStarted)
        {
            pulseTime += Time.deltaTime;

            // Scale swings between 0.85 and 1.15, about 1.9 times per second.
            float scale = Mathf.Sin(pulseTime * 12) * 0.15f + 1;

            // Only buttons whose task is still open pulse, and finished ones stay at the scale of
            // 1 their Task method set.
            if (!t1) gMissions.Instance.BTN_CAR1.transform.localScale = new Vector3(scale, scale, 1);
            if (!t2) gMissions.Instance.BTN_CAR2.transform.localScale = new Vector3(scale, scale, 1);
            if (!t3) gMissions.Instance.BTN_CAR3.transform.localScale = new Vector3(scale, scale, 1);

            if (t1 && t2 && t3)
            {
                Finish(true);
            }
        }
    }

    void Finish(bool isComplete)
    {
        if (isComplete)
        {
            isStarted = false;
            gMissions.Instance.player.money += moneyAdd;
            gMissions.Instance.player.xp += 3;
            gMissions.Instance.SetXp();
            gMissions.Instance.MSG("MISSION " + id.ToString() + " COMPLETED!");
            gMissions.Instance.MSG("+3XP!");
            Debug.Log("mission 1 completed");
            completed = true;
            gMissions.Instance.mission2.Start();
        }
        else
        {
            isStarted = false;
            gMissions.Instance.MSG("MISSION FAILED!");
        }
    }
	
    public void Task1()
    {
        t1 = true;
        gMissions.Instance.BTN_CAR1.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Task2()
    {
        t2 = true;
        gMissions.Instance.BTN_CAR2.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Task3()
    {
        t3 = true;
        gMissions.Instance.BTN_CAR3.transform.localScale = new Vector3(1, 1, 1);
    }
}
