/*
 * Runs the third mission. Start registers it and aims the shared target at the plow. Each Task
 * call counts needCount down from 105. Update checks every 30th frame, and once the count is at or
 * below zero, Finish pays 1000 money and 7 XP and starts mission 4.
 */
using UnityEngine;

public class Mission3
{
    int id = 3;
    string info = "PLOW THE FIELD";

    public bool completed;

    bool t1;

    int moneyAdd = 1000;
    int needCount = 105;
    public bool isStarted;

    public void Start()
    {
        Debug.Log("ВСПАХАТЬ ПОЛЕ ПЛУГОМ");

        isStarted = true;
        gMissions.Instance.SetMission(id, info);
        gMissions.Instance.target = gMissions.Instance.plow.transform;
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
            gMissions.Instance.player.xp += 7;
            gMissions.Instance.SetXp();
            gMissions.Instance.MSG("MISSION " + id.ToString() + " COMPLETED!");
            gMissions.Instance.MSG("+7XP!");
            Debug.Log("mission 3 completed");
            completed = true;
            gMissions.Instance.mission4.Start();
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
        // XP is granted when the new count is even. The first call leaves 104 and gives 1 XP, so
        // 105 calls give 53 XP in all (104, 102 … 0).
        if (needCount % 2 == 0)
        {
            gMissions.Instance.player.xp++;
            gMissions.Instance.SetXp();
        }
    }
}
