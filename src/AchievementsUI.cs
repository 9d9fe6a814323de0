/*
 * Keeps the last-awakened instance in Instance; ShowProfileWindow opens the profile window and
 * writes the current level, XP and gold balance into its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour
{
    public static AchievementsUI Instance;

    public GameObject profileWindow;
    public Text profileText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowProfileWindow()
    {
        profileWindow.SetActive(true);
        profileText.text = string.Format("Level {0}  XP {1}  Gold {2}", AchievementsManager.CurrentLvl, AchievementsManager.XP, Balance.balance);
    }
}
