/*
 * Runs the fourth mission, waiting for corn to grow. Start registers it and clears the shared
 * target so no marker points anywhere. Each Task call lowers needCount from 115. Update checks
 * every 30th frame, and at zero or below, Finish pays 5 money and 5 XP, starts mission 5 and then
 * calls M5_PRESET.
 */
using UnityEngine;

public class Mission4
{
    int id = 4;
    string info = "WAIT UNTIL CORN GROW";

    public bool completed;

    int moneyAdd = 5;
    int needCount = 115;
    public bool isStarted;

    public void Start()
    {
        Debug.Log("mission 4 started");

        isStarted = true;
        gMissions.Instance.SetMission(id, info);
        gMissions.Instance.target = null;
    }

    public void Update()
    {

        if (isStarted && Time.frameCount % 30 == 0 && needCount <= 0)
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
            gMissions.Instance.player.xp += 5;
            gMissions.Instance.SetXp();
            gMissions.Instance.MSG("MISSION " + id.ToString() + " COMPLETED!");
            gMissions.Instance.MSG("+" + moneyAdd.ToString() + "XP!");
            Debug.Log("mission 4 completed");
            completed = true;
            gMissions.Instance.mission5.Start();
            gMissions.Instance.M5_PRESET();
 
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
