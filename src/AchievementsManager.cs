using System;

/// <summary>
/// The player's progress: experience and level, and gold, which is the balance that the game shows
/// and spends.
/// </summary>
public static class AchievementsManager
{
    public static event Action<int> OnLevelUp;

    public static int XP;
    public static int CurrentLvl = 1;

    /// <summary>
    /// Every 1000 XP is one level; each level gained raises OnLevelUp with the new level.
    /// </summary>
    public static void AddXP(int xp)
    {
        XP += xp;
        while (XP >= CurrentLvl * 1000)
        {
            CurrentLvl++;
            if (OnLevelUp != null) OnLevelUp(CurrentLvl);
        }
    }

    public static void AddGold(int gold)
    {
        Balance.balance += gold;
    }
}
