/*
 * Runs the sixth mission, reaping corn. Start registers it without changing the shared target.
 * Each Task call lowers needCount from 125. Update checks every 30th frame and finishes at zero or
 * below, paying 5 money and 5 XP. Unlike the earlier missions, this Finish starts no further
 * mission.
 */
using UnityEngine;

public class Mission6
{
    int id = 6;
    string info = "REAP CORN";

    public bool completed;

    int moneyAdd = 5;
    int needCount = 125;
    public bool isStarted;

    public void Start()
    {
        Debug.Log("mission 6 started");

        isStarted = true;
        gMissions.Instance.SetMission(id, info);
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
            Debug.Log("mission 6 completed");
            completed = true;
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
        
        // XP is granted when the new count is a multiple of 3, as with 123, 120 … 0, so 125 calls
        // give 42 extra XP.
        if (needCount % 3 == 0) 
        {
            gMissions.Instance.player.xp++;
            gMissions.Instance.SetXp();
        }
    }
}
