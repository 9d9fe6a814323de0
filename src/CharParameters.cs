/*
 * Exposes the player's object to other scripts through inst, set in Awake.
 */
using UnityEngine;

public class CharParameters : MonoBehaviour
{
    public static CharParameters inst;

    void Awake()
    {
        inst = this;
    }
}
