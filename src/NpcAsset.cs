/*
 * Holds the NPC prefabs. GetRandomNpc draws evenly among those whose NpcTypes kind matches, and
 * GetExactNpc returns the first one with exactly the given name. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcAsset : MonoBehaviour
{
    public static NpcAsset Instance;

    /// <summary>
    /// NPC prefabs, each with its NpcTypes.
    /// </summary>
    public List<GameObject> npcs = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public Transform GetRandomNpc(NpcTypes.NpcType type)
    {
        List<GameObject> ofType = npcs.FindAll(n => n.GetComponent<NpcTypes>().npcType == type);
        return ofType[Random.Range(0, ofType.Count)].transform;
    }

    public Transform GetExactNpc(string keyName)
    {
        return npcs.Find(n => n.name == keyName).transform;
    }
}
