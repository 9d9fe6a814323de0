using UnityEngine;

public static class JoinArrow
{
    public enum ColorArrow { RED, GREEN }

    /// <summary>
    /// Marks the NPC with an arrow of the given colour.
    /// </summary>
    public static void TargetArrowNPC(GameObject npc, ColorArrow color)
    {
        npc.AddComponent<TargetArrowNPC>().type = color;
    }
}
