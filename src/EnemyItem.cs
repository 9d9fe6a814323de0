/// <summary>
/// A group of enemies for KillEnemiesJob: count NPCs, random ones of npcType or the one named keyName.
/// </summary>
[System.Serializable]
public class EnemyItem
{
    public int count;
    public bool isRandom;
    public NpcTypes.NpcType npcType;
    public string keyName;
}
