// Stand-in for the analytics service: logs each event instead of sending it.
using UnityEngine;

public static class MediatorUnityAnalytics
{
    public static void LevelUp(int level)
    {
        Debug.Log("Analytics: level_up " + level);
    }

    public static void ClickButton(string name)
    {
        Debug.Log("Analytics: click_button " + name);
    }
}
