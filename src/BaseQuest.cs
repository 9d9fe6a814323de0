using UnityEngine;

/// <summary>
/// A quest's data on its object; its jobs sit on it or its children and report the result here.
/// Texts are localization keys.
/// </summary>
public class BaseQuest : MonoBehaviour
{
    public string questName;
    public string questDescr;
    public string beginText;
    public string endingText;
    public Sprite icon;
    public int gold;
    public int xp;
    /// <summary>
    /// Time limit in seconds, 0 for none.
    /// </summary>
    public float time;
    public int enames;

    private bool completed;

    /// <summary>
    /// Hands the result on once; later calls do nothing.
    /// </summary>
    public void Completed(bool success)
    {
        if (completed)
            return;
        completed = true;
        GTAQuestSystem.inst.QuestCompleted(this, success);
    }
}
