/*
 * Plays the world side of the quests: enemies spawned near the kill job that close in on the
 * player, taxi passengers picked up and dropped by car, fares paid outside a quest, and getting in
 * and out of the car. Positions are set with move commands and results are read from texts, the
 * balance and the spawned NPCs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void TheEnemiesSpawnMarkedRedAttackTheNearPlayerAndTheQuestCompletesWhenAllAreGone()
    {
        AcceptQuest();
        TargetArrowNPC[] enemies = Object.FindObjectsOfType<TargetArrowNPC>().Where(a => a.type == JoinArrow.ColorArrow.RED).ToArray();
        Assert.Equal(3, enemies.Length);
        // Every enemy of the accepted quest must spawn within 7.1 units of the KillJob object.
        Assert.All(enemies, e => Assert.InRange(Vector3.Distance(e.transform.position, Pos("KillJob")), 0, 7.1f));

        // After the player moves to 0, 25, each enemy must close in by more than 2.5 units over
        // the next 2 s.
        Do("move Player 0 25", "wait 1.1");
        float[] before = enemies.Select(e => Vector3.Distance(e.transform.position, Pos("Player"))).ToArray();
        Do("wait 2");
        Assert.All(enemies.Select((e, i) => before[i] - Vector3.Distance(e.transform.position, Pos("Player"))), closer => Assert.True(closer > 2.5f));

        Object.Destroy(enemies[0].gameObject);
        Object.Destroy(enemies[1].gameObject);
        Do("wait 1.1");
        // Destroying two of the three enemies must update the count to one; only the last
        // destruction ends the quest.
        Assert.Equal("Enemies left : 1", TextOf("EnemyText"));
        Object.Destroy(enemies[2].gameObject);
        Do("wait 1.1");
        Assert.False(Shown("KillQuest"));
        Assert.Equal("Quest completed", TextOf("NotificationText"));
    }

    [Fact]
    public void TheTaxiQuestCompletesWhenEveryPassengerIsDroppedOff()
    {
        // Declining one offer makes the taxi quest the one accepted, as the quest tests show.
        AcceptQuest(declines: 1);
        // The car and player wait at 10, 10, where the first passenger stands, so pressing
        // CarButton lets the passenger get in.
        Do("move Car 10 10", "move Player 10 10", "click CarButton", "wait 0.1");
        Assert.Equal("The passenger got in. Drive to the green mark!", TextOf("DoneText"));
        Assert.True(Shown("TaxiEnd1"));

        Do("move Car 40 10", "wait 0.1");
        Assert.True(Shown("TaxiStart2"));
        // The second passenger at 10, -10 is driven to 40, -10; the balance ends 150 above the
        // starting 1000.
        Do("move Car 10 -10", "wait 0.1", "move Car 40 -10", "wait 0.1");
        Assert.False(Shown("TaxiQuest"));
        Assert.Equal("Quest completed", TextOf("NotificationText"));
        Assert.Equal(1150, Balance.balance);
    }

    [Fact]
    public void ADeadPassengerFailsTheTaxiQuest()
    {
        AcceptQuest(declines: 1);
        // Setting the first passenger's health to 0 must fail the quest on the next frames.
        NpcAt(10, 10).CurrentHealth = 0;
        Do("wait 0.1");
        Assert.False(Shown("TaxiQuest"));
        Assert.Equal("Quest failed", TextOf("NotificationText"));
    }

    [Fact]
    public void AFarePaysGoldAndTheNextPassengerComesAfterTheDelayEvenWhenOneDies()
    {
        // No quest is accepted here: a passenger taken from -10, 10 to -40, 10 still pays a 100
        // gold fare.
        Do("wait 0.1", "move Car -10 10", "move Player -10 10", "click CarButton", "wait 0.1", "move Car -40 10", "wait 0.1");
        Assert.Equal(1100, Balance.balance);
        Assert.Equal("Gold earned: 100", TextOf("NotificationText"));
        Do("click Notification");
        Assert.StartsWith("Level 1", TextOf("ProfileText"));

        Do("wait 4.8");
        // Single throws InvalidOperationException when no NPC stands there, so the next passenger
        // must not yet exist at 4.8 s but must by 5.0 s.
        Assert.Throws<System.InvalidOperationException>(() => NpcAt(-10, -10));
        Do("wait 0.2");
        NpcAt(-10, -10).CurrentHealth = 0;

        // Even though that passenger dies, another one with full health of 100 must appear at -10,
        // 10 after the next delay.
        Do("wait 5.1");
        Assert.Equal(100f, NpcAt(-10, 10).CurrentHealth);
    }

    [Fact]
    public void ThePlayerGetsIntoTheNearCarRidesAlongAndGetsOutBesideIt()
    {
        // At 0, -5 the player is too far for CarButton to enter; at 2, 0 it enters and the player
        // rides to wherever the car is moved.
        Do("move Player 0 -5", "click CarButton");
        Assert.Null(CarEnterBtn.inst.GetTargetCar());

        Do("move Player 2 0", "click CarButton", "move Car 20 20");
        Assert.Equal(Get<CarLife>("Car").transform, CarEnterBtn.inst.GetTargetCar());
        Assert.Equal(new Vector3(20, 0, 20), Pos("Player"));

        // Getting out places the player 2 units along x from the car, and moving the car
        // afterwards must leave the player there.
        Do("click CarButton", "move Car 0 0");
        Assert.Null(CarEnterBtn.inst.GetTargetCar());
        Assert.Equal(new Vector3(22, 0, 20), Pos("Player"));
    }
}
