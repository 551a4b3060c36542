/*
 * Runs the fifth mission, a cargo delivery. Start registers it and aims the shared target at
 * m5_startFrom. needCount starts at 1, so a single Task call is enough. Update checks every 10th
 * frame, and Finish then pays 4 money and 4 XP and starts mission 6. Because Finish clears
 * isStarted, it runs only once.
 */
using UnityEngine;

public class Mission5
{
    int id = 5;
    string info = "TRANSPORT A CARGO";

    public bool completed;

    int moneyAdd = 4;
    int needCount = 1;

    public bool isStarted;
    public void Start()
    {
        Debug.Log("mission 5 started");

        isStarted = true;
        gMissions.Instance.SetMission(id, info);
        gMissions.Instance.target = gMissions.Instance.m5_startFrom.transform;
    }

    public void Update()
    {

        if (isStarted && Time.frameCount % 10 == 0 && needCount <= 0)
        {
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
            gMissions.Instance.MSG("+" + moneyAdd.ToString() + "XP!");
            Debug.Log("mission 5 completed");
            completed = true;
            gMissions.Instance.mission6.Start();
        }
        else
        {
            isStarted = false;
            gMissions.Instance.MSG("MISSION FAILED!");
        }
    }

    public void Task()
    {
        needCount--;

    }
}
