/*
 * Offers the quests in list order. After each wait of timeOut seconds, Update makes an offer: it
 * copies the quest's data into the static cur fields and raises OnQuestAvaibaile. AcceptQuest
 * moves the offer to running, activates the quest's object and starts its countdown. While a quest
 * runs, Update refreshes curQuestEnemies and, when there is a limit, fails the quest once the
 * countdown reaches 0. BaseQuest.Completed calls QuestCompleted, which raises OnQuestCompleted,
 * pays only on success, removes and destroys the quest and starts a new wait. DeclineQuest just
 * starts a new wait. The static methods go through inst, set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers the scene's quests in turn, each after a wait of timeOut seconds, runs the accepted one
/// and pays for it.
/// </summary>
public class GTAQuestSystem : MonoBehaviour
{
    public static GTAQuestSystem inst;

    public static event Action OnQuestAvaibaile;
    public static event Action OnQuestStarted;
    public static event Action<bool> OnQuestCompleted;

    public static Sprite curQuestIcon;
    public static int curQuestEnemies;
    public static float curQuestTime;
    public static string curQuestName;
    public static string curQuestDescr;
    public static string curQuestBeginText;
    public static string curQuestEndingText;
    public static int curGoldAd;
    public static int curXPAd;

    /// <summary>
    /// Quest objects, inactive until accepted.
    /// </summary>
    public List<BaseQuest> quests = new List<BaseQuest>();
    [SerializeField] private float timeOut = 10f;

    /// <summary>
    /// A negative value means no wait is running.
    /// </summary>
    private float waitEnd = -1f;
    private int nextQuest;
    private BaseQuest offered;
    private BaseQuest running;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        StartWait();
    }

    void StartWait()
    {
        waitEnd = Time.time + timeOut;
    }

    /// <summary>
    /// Seconds left until the next offer, 0 when no wait runs.
    /// </summary>
    public float GetTimeOut()
    {
        // For example, a 10 s wait started at time 5 ends at 15, so at time 12 this returns 3.
        return waitEnd < 0 ? 0 : Mathf.Max(0, waitEnd - Time.time);
    }

    void Update()
    {
        if (running)
        {
            curQuestEnemies = running.enames;
            // A limit of 0 skips the countdown. A 180 s limit fails the quest after 180 s of
            // frames.
            if (curQuestTime > 0)
            {
                curQuestTime -= Time.deltaTime;
                if (curQuestTime <= 0)
                    running.Completed(false);
            }
        }
        else if (waitEnd >= 0 && Time.time >= waitEnd)
        {
            // waitEnd is cleared before the offer, so each wait yields a single offer.
            waitEnd = -1f;
            Offer();
        }
    }

    void Offer()
    {
        // Destroyed quests compare equal to null and are dropped here.
        quests.RemoveAll(q => q == null);
        if (quests.Count == 0)
            return;
        // The modulo is taken again because the list may have shrunk since nextQuest was set:
        // nextQuest 1 with a single quest left picks index 0.
        offered = quests[nextQuest % quests.Count];
        nextQuest = (nextQuest + 1) % quests.Count;

        curQuestIcon = offered.icon;
        curQuestName = offered.questName;
        curQuestDescr = offered.questDescr;
        curQuestBeginText = offered.beginText;
        curQuestEndingText = offered.endingText;
        curGoldAd = offered.gold;
        curXPAd = offered.xp;
        if (OnQuestAvaibaile != null) OnQuestAvaibaile();
    }

    /// <summary>
    /// Starts the offered quest; after a decline nothing is offered until the next offer.
    /// </summary>
    public static void AcceptQuest()
    {
        // With no open offer, for example on a second accept, nothing happens.
        if (!inst.offered)
            return;
        inst.running = inst.offered;
        inst.offered = null;
        curQuestTime = inst.running.time;
        curQuestEnemies = inst.running.enames;
        inst.running.gameObject.SetActive(true);
        if (OnQuestStarted != null) OnQuestStarted();
    }

    public static void DeclineQuest()
    {
        inst.offered = null;
        inst.StartWait();
    }

    public void QuestCompleted(BaseQuest quest, bool success)
    {
        // running is cleared first, so Update stops counting down once the result is in.
        running = null;
        if (OnQuestCompleted != null) OnQuestCompleted(success);
        if (success)
        {
            // The reward comes from the cur fields, which were set when the quest was offered.
            AchievementsManager.AddGold(curGoldAd);
            AchievementsManager.AddXP(curXPAd);
        }
        // Once removed and destroyed, a finished quest is never offered again.
        quests.Remove(quest);
        Destroy(quest.gameObject);
        StartWait();
    }
}
