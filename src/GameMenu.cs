/*
 * Keeps the last-awakened GameMenu in the static Instance for other scripts.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    void Awake()
    {
        Instance = this;
    }
}
