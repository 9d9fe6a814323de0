/*
 * Plays the quest flow from the first offer: accepting, winning, declining, running out of time
 * and reporting a result. The tests check the dialog and quest texts, the gold and XP paid, the
 * wait before the next offer and the localization lookup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : GameTest
{
    static void DestroyEnemies()
    {
        // Object.Destroy only queues the destruction, so callers wait a frame or more before
        // reading the outcome.
        foreach (TargetArrowNPC arrow in Object.FindObjectsOfType<TargetArrowNPC>().Where(a => a.type == JoinArrow.ColorArrow.RED))
            Object.Destroy(arrow.gameObject);
    }

    [Fact]
    public void AQuestIsOfferedAcceptedPlayedAndPaid()
    {
        // The first offer must appear between 9.9 s and 10.1 s after the start, as a kill quest
        // icon.
        Do("wait 9.9");
        Assert.False(Shown("QuestButton"));
        Do("wait 0.2");
        Assert.Equal("KillQuestIcon", Get<Image>("QuestButton").sprite.name);

        Do("click QuestButton");
        Assert.Equal("Street cleaning", TextOf("DialogTitle"));
        Assert.Equal("200", TextOf("DialogGold"));

        Do("click Accept", "wait 0.1");
        Assert.False(Shown("DialogWindow"));
        Assert.False(Shown("QuestButton"));
        Assert.True(Shown("InfoButton"));
        Assert.Equal("Go north and shoot the gang down!", TextOf("DoneText"));
        Assert.Equal("Enemies left : 3", TextOf("EnemyText"));
        Assert.Equal("Time left : 02 : 59", TextOf("TimeText"));

        DestroyEnemies();
        Do("wait 1.1");
        Assert.Equal("Quest completed", TextOf("NotificationText"));
        Assert.Equal("The square is clear.", TextOf("DoneText"));
        Assert.False(Shown("EnemyText"));
        // 1200 is the starting 1000 plus the 200 shown in DialogGold, and 600 XP is granted with
        // it.
        Assert.Equal(1200, Balance.balance);
        Assert.Equal(600, AchievementsManager.XP);
        Do("wait 3.8");
        Assert.True(Shown("DoneText"));
    }

    [Fact]
    public void ADeclinedQuestStartsTheWaitAndTheNextQuestIsOfferedAfterIt()
    {
        // Declining starts a wait; 0.5 s later about 9.5 s remain, which the timer shows as 00 :
        // 09.
        Do("wait 10.1", "click QuestButton", "click Decline", "wait 0.5");
        Assert.Equal(9.5f, GTAQuestSystem.inst.GetTimeOut(), 1);
        Assert.Equal("00 : 09", TextOf("WaitTimer"));

        // Clicking during the wait must not start the declined quest; once the wait is over no
        // KillQuest exists and the taxi quest is the current one.
        Do("click QuestButton", "click Accept", "wait 9.6");
        Assert.Null(GameObject.Find("KillQuest"));
        Assert.Equal(0f, GTAQuestSystem.inst.GetTimeOut());
        Assert.Equal("TaxiQuestName", GTAQuestSystem.curQuestName);
    }

    [Fact]
    public void AQuestWhoseTimeRunsOutFailsUnpaid()
    {
        Do("wait 10.1");
        // The first quest is cut to 2 s before it is accepted, so it must still show 00 : 00 at
        // 1.9 s and fail by 2.1 s, paying nothing and restarting the wait at about 10 s.
        GTAQuestSystem.inst.quests[0].time = 2;
        Do("click QuestButton", "click Accept", "wait 1.9");
        Assert.Equal("Time left : 00 : 00", TextOf("TimeText"));

        Do("wait 0.2");
        Assert.Equal("Quest failed", TextOf("NotificationText"));
        Assert.False(Shown("KillQuest"));
        Assert.Equal(1000, Balance.balance);
        Assert.InRange(GTAQuestSystem.inst.GetTimeOut(), 9.8f, 10f);
    }

    [Fact]
    public void CompletedHandsOnTheFirstResultOnly()
    {
        AcceptQuest();
        int results = 0;
        System.Action<bool> count = success => results++;
        // The handler goes on a static event and is removed before the asserts, so a failure
        // cannot leave it attached for later tests.
        GTAQuestSystem.OnQuestCompleted += count;
        BaseQuest quest = Get<BaseQuest>("KillQuest");
        // Only the first of three results may reach the event and pay, so the balance rises by the
        // 200 reward just once.
        quest.Completed(true);
        quest.Completed(false);
        quest.Completed(true);
        GTAQuestSystem.OnQuestCompleted -= count;

        Assert.Equal(1, results);
        Assert.Equal(1200, Balance.balance);
    }

    [Fact]
    public void AnUnknownLocalizationKeyComesBackAsItIs()
    {
        // A known key returns its text, while a string that is not a key comes back unchanged.
        Assert.Equal("Gold earned:", XLocalization.Get("GoldEarned"));
        Assert.Equal("Quest completed", XLocalization.Get("Quest completed"));
    }
}
