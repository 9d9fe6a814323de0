using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene, new, on the start's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Balance.balance = 1000;
        PatronsText.patronsCount = 0;
        AchievementsManager.XP = 0;
        AchievementsManager.CurrentLvl = 1;
        GameScene.Build();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static Vector3 Pos(string name) => GameObject.Find(name).transform.position;

    /// <summary>The spawned NPC standing within a unit of x, z.</summary>
    protected static CharLife NpcAt(float x, float z) =>
        Object.FindObjectsOfType<CharLife>().Single(c => Vector3.Distance(c.transform.position, new Vector3(x, 0, z)) < 1 && c.name != "Player");

    /// <summary>Waits for the first offer, declines as many quests as asked, then accepts the next.</summary>
    protected static void AcceptQuest(int declines = 0)
    {
        Do("wait 10.1");
        for (int i = 0; i < declines; i++) Do("click QuestButton", "click Decline", "wait 10.1");
        Do("click QuestButton", "click Accept", "wait 0.1");
    }
}
