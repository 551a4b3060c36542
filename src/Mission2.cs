/*
 * Runs the second mission in a chain. Start registers it, shows the M2 trigger and points the
 * shared target at it. Task1 only sets a flag, so completion happens on the next Update. Finish
 * then pays 100 money and 4 XP, starts mission 3 and hides the trigger.
 */
using UnityEngine;

public class Mission2
{
    int id = 2;
    string info = "BUY THE FARM";

    public bool completed;

    bool t1;

    int moneyAdd = 100;
    int needMoney = 50;

    public bool isStarted;

    public void Start()
    {
        Debug.Log("mission 2 started");

        isStarted = true;
        gMissions.Instance.SetMission(id, info);
        gMissions.Instance.M2_trigger.SetActive(true);
        gMissions.Instance.target = gMissions.Instance.M2_trigger.transform;

    }

    public void Update()
    {
        if (isStarted && t1)
        {
            // Finish clears isStarted, so the reward is paid only once even though t1 stays true.
            Finish(true);
        }
    }

    void Finish(bool isComplete)
    {
        if (isComplete)
        {
            isStarted = false;
            gMissions.Instance.player.money += moneyAdd;
            gMissions.Instance.player.xp += 4;
            gMissions.Instance.SetXp();
            gMissions.Instance.MSG("MISSION " + id.ToString() + " COMPLETED!");
            gMissions.Instance.MSG("+4XP!");
            Debug.Log("mission 2 completed");
            gMissions.Instance.mission3.Start();
            completed = true;
            gMissions.Instance.M2_trigger.SetActive(false);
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
    }
}
