using UnityEngine;

/// <summary>
/// Sits on each NPC prefab and tells its kind.
/// </summary>
public class NpcTypes : MonoBehaviour
{
    public enum NpcType { footPassangers, enemies }

    public NpcType npcType;
}
