/*
 * Plays the example scene through text commands and static calls, then checks player movement, an
 * enemy's animator flag, XP levels and the pulsing level-up panel, the saved gold balance, buying
 * patrons and the repaint command. The base class resets the host, prefs and static counters
 * before each test, so every test starts from 1000 gold, level 1 and no XP.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void HoldingTheScreenWalksAlongTheCameraAndOnlyATiltPast03Steers()
    {
        // One second of touch should carry the player about 2 units along z, which matches a
        // walkSpeed of 2 moving it for one second, with no sideways drift.
        Do("touch on", "wait 1");
        Assert.InRange(Pos("Player").z, 1.9f, 2.1f);
        Assert.Equal(0f, Pos("Player").x, 3);

        // A tilt of 0.2 must leave x where it was, while 0.5 must move the player about one unit
        // sideways within a second.
        Do("tilt 0.2", "wait 1");
        Assert.Equal(0f, Pos("Player").x, 3);

        Do("tilt 0.5", "wait 1");
        Assert.InRange(Pos("Player").x, 0.9f, 1.1f);
    }

    [Fact]
    public void AnEnemyKeepsItsAnimatorInMachineGunMode()
    {
        GameObject enemy = Object.Instantiate(NpcAsset.Instance.GetExactNpc("Enemy").gameObject);
        // The short wait runs frames so the new enemy's scripts can set the flag before it is
        // read.
        Do("wait 0.1");
        Assert.True(enemy.GetComponent<Animator>().GetBool("MachineGunMode"));
    }

    [Fact]
    public void AThousandXpLevelsUpAndThePanelPulsesUntilStopped()
    {
        Image panel = Get<Image>("CharPanel");
        // The first click leaves level 1 and the panel fully transparent; the second click must
        // raise level 2 at once, without any wait.
        Do("click Add500Gold", "wait 0.1");
        Assert.Equal(1, AchievementsManager.CurrentLvl);
        Assert.Equal(0f, panel.color.a);

        Do("click Add500Gold");
        Assert.Equal(2, AchievementsManager.CurrentLvl);
        var alphas = new List<float>();
        // Forty samples 0.02 s apart cover 0.8 s; the alpha must reach 1 at some point and be
        // below 1 at the end, so it pulses instead of staying solid.
        for (int i = 0; i < 40; i++)
        {
            Do("wait 0.02");
            alphas.Add(panel.color.a);
        }
        Assert.Equal(1f, alphas.Max());
        Assert.True(alphas.Last() < 1f);

        Do("click StopLevelUp", "wait 0.1");
        Assert.Equal(0f, panel.color.a);
    }

    [Fact]
    public void EachThousandXpIsOneLevelAndEachRiseIsRaised()
    {
        var levels = new List<int>();
        AchievementsManager.OnLevelUp += levels.Add;
        // Static events outlive each test, so the handler is removed right after use; 999 XP
        // crosses no level, then 2001 more makes 3000 and one call must raise 2, 3 and 4 in order.
        AchievementsManager.AddXP(999);
        AchievementsManager.AddXP(2001);
        AchievementsManager.OnLevelUp -= levels.Add;

        Assert.Equal(new[] { 2, 3, 4 }, levels);
        Assert.Equal(4, AchievementsManager.CurrentLvl);
    }

    [Fact]
    public void TheBalanceStarts1000IsShownSavedAndReadBack()
    {
        Do("wait 0.1");
        Assert.Equal("1000", TextOf("Balance"));

        AchievementsManager.AddGold(500);
        Do("wait 0.5");
        Assert.Equal("1500", TextOf("Balance"));
        Assert.Equal(1500, PlayerPrefs.GetInt("balance"));

        // Prefs are kept this time while the balance field is set back to 1000, so showing 1500
        // proves the scene reads the saved value back.
        Host.Reset();
        Balance.balance = 1000;
        GameScene.Build();
        Do("wait 0.1");
        Assert.Equal("1500", TextOf("Balance"));
    }

    [Fact]
    public void PatronsAreBoughtFor100AndNotBelow()
    {
        // With 150, the first purchase leaves 150 - 100 = 50; the second click has too little and
        // must be refused, leaving 100 patrons.
        Balance.balance = 150;
        Do("click BuyPatrons", "click BuyPatrons", "wait 0.1");

        Assert.Equal(50, Balance.balance);
        Assert.Equal("100", TextOf("Patrons"));
    }

    [Fact]
    public void RepaintColoursTheTextsOnAListedPanelOnly()
    {
        // A world-space sign: UI objects under a plain transform are left as they are.
        var sign = new GameObject("Sign");
        var signPanel = new GameObject("SignPanel", typeof(RectTransform));
        signPanel.transform.SetParent(sign.transform);
        new GameObject("SignText", typeof(RectTransform), typeof(Text)).transform.SetParent(signPanel.transform);
        // The sign's panel lies under a plain Transform, not a listed panel, so repaint must leave
        // its text at the default white.
        Do("wait 0.1", "repaint");

        Assert.Equal(new Color(1, 0.8f, 0, 1), Get<Text>("DownText").color);
        Assert.Equal(new Color(1, 1, 1, 1), Get<Text>("TopText").color);
        Assert.Equal(new Color(1, 1, 1, 1), Get<Text>("SignText").color);
    }
}
