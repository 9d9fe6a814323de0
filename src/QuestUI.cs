/*
 * Drives the quest HUD by reacting to quest-system events and polling its static state every
 * frame. Start localizes the labels, subscribes three handlers and hides the quest widgets, and
 * OnDestroy unsubscribes them. An available quest shows the quest button. Starting a quest swaps
 * that button for the info button and shows the timer and enemy counters only when they apply.
 * Completion hides them, shows a notification and may show an interstitial. The begin and done
 * messages share one Text, so starting either one first stops the other's coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GTA2;

public class QuestUI : MonoBehaviour
{
    public Button questButton;
    public Button infoButton;
    public Button waitButton;
    public Text waitTimerText;
    public Text enemyText;
    public Text timeText;
    public Text doneText;

    /// <summary>
    /// Last values drawn, cached so Update only rewrites a Text when a number changes.
    /// </summary>
    private int lastCurrentEnemes;
    private int lastMinuts;
    private int lastSeconds;
    /// <summary>
    /// The wait timer has its own cache, separate from the quest timer's.
    /// </summary>
    private int lastMinuts2;
    private int lastSeconds2;

    private Coroutine showDoneText;
    private Coroutine showBeginText;

    string completeMsg = "Quest completed";
    string failedMsg = "Quest failed";
    string enemiesLeft = "Enemies left";
    string timeLeft = "Time left";

    /// <summary>
    /// Each English default is also the lookup key, so this must run only once, or it would look up
    /// already translated text.
    /// </summary>
    void LocalizeStrings()
    {
        completeMsg = XLocalization.Get(completeMsg);
        failedMsg = XLocalization.Get(failedMsg);
        enemiesLeft = XLocalization.Get(enemiesLeft);
        timeLeft = XLocalization.Get(timeLeft);
    }

    void Start ()
    {
        LocalizeStrings();
        GTAQuestSystem.OnQuestAvaibaile += OnQuestAvailable;
        GTAQuestSystem.OnQuestStarted += OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;
		
		questButton.gameObject.SetActive (false);
        infoButton.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
        timeText.gameObject.SetActive(false);
        doneText.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        GTAQuestSystem.OnQuestAvaibaile -= OnQuestAvailable;
        GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
        GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
    }

    void OnQuestAvailable()
    {
        questButton.gameObject.SetActive(true);
        if (GTAQuestSystem.curQuestIcon != null)
        {
            questButton.GetComponent<Image>().sprite = GTAQuestSystem.curQuestIcon;
        }

        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
    }

    static string sTamplate1 = "{0} : {1}";                    /* String template */
    static string sTamplate2 = "{0} : {1} : {2}";              /* String template */
    static string sTamplate3 = "00";

    void Update()
    {
        // The enemy count is refreshed only while it is visible and only when it differs from the
        // cached count.
        if (enemyText.gameObject.activeSelf && lastCurrentEnemes != GTAQuestSystem.curQuestEnemies)
        {
            lastCurrentEnemes = GTAQuestSystem.curQuestEnemies;
            enemyText.text = string.Format(sTamplate1, enemiesLeft, GTAQuestSystem.curQuestEnemies.ToString());
        }

        if (timeText.gameObject.activeSelf)
        {
            // curQuestTime is read as seconds: 125 gives Minutes 2 and Seconds 5, drawn as "Time
            // left : 02 : 05". TimeSpan.Minutes is the 0–59 component, so whole hours are not
            // shown.
            TimeSpan t = TimeSpan.FromSeconds(GTAQuestSystem.curQuestTime);
            bool needUpdate = false;
            // A change in either the minute or the second triggers one redraw, which formats both
            // fields from t.
            if(lastMinuts != t.Minutes)
            {
                lastMinuts = t.Minutes;
                needUpdate = true;
            }
            else
            if(lastSeconds != t.Seconds)
            {
                lastSeconds = t.Seconds;
                needUpdate = true;
            }

            if(needUpdate)
            {
                timeText.text = string.Format(sTamplate2, timeLeft, t.Minutes.ToString( sTamplate3), t.Seconds.ToString(sTamplate3));
            }
        }

        // GetTimeOut is read every frame, but the wait timer is drawn only while it is visible and
        // positive. For example, 65 seconds becomes "01 : 05", because the template gets no label.
        double fTime = GTAQuestSystem.inst.GetTimeOut();
        if (waitTimerText.gameObject.activeSelf && fTime > 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(fTime);
            bool needUpdate = false;
            if (lastMinuts2 != t.Minutes)
            {
                lastMinuts2 = t.Minutes;
                needUpdate = true;
            }
            else
            if (lastSeconds2 != t.Seconds)
            {
                lastSeconds2 = t.Seconds;
                needUpdate = true;
            }

            if(needUpdate)
            {
                waitTimerText.text = string.Format(sTamplate1, t.Minutes.ToString(sTamplate3), t.Seconds.ToString(sTamplate3));
            }
        }
    }

    void OnQuestStarted()
    {
        questButton.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(true);

        // Each counter appears only if the quest defines it, so a time of zero or zero enemies
        // keeps it hidden.
        timeText.gameObject.SetActive(GTAQuestSystem.curQuestTime > 0);
        enemyText.gameObject.SetActive(GTAQuestSystem.curQuestEnemies > 0);
    }

    void OnQuestCompleted(bool success)
    {
        // Shows the quest icon with the success or failure message for 3 seconds.
        UINotification.ShowNotification(GTAQuestSystem.curQuestIcon, success ? completeMsg : failedMsg, 3f, false, null, UINotificationParameters.TopSmall);

        timeText.gameObject.SetActive(false);
        enemyText.gameObject.SetActive(false);
        infoButton.gameObject.SetActive(false);

        if (AdsManager.Instance)
        {
            // Turning the menu object off and on again reruns its OnDisable and OnEnable callbacks
            // before the interstitial appears.
            if (GameMenu.Instance)
            {
                GameMenu.Instance.gameObject.SetActive(false);
                GameMenu.Instance.gameObject.SetActive(true);
            }
            AdsManager.Instance.ShowInterstitial();
        }

        // The done text appears only on success. On failure, a running begin message is left to
        // finish.
        if (success)
        {
            if (showBeginText != null)
                StopCoroutine(showBeginText);
            showDoneText = StartCoroutine(ShowDoneText());
        }
    }

    #region UI handlers

    public void QuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("open_quest_panel");
        // The name and description are localization keys. Accept and decline are routed to the
        // handlers below.
        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr), GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd, AcceptQuestButton_OnClick, DeclineQuestButton_OnClick);
    }

    public void InfoButton_OnClick()
    {
        // Shows the same content as the offer dialog, but its confirm action only prints and it
        // has no decline action.
        GTADialogWindow.Show(XLocalization.Get(GTAQuestSystem.curQuestName), XLocalization.Get(GTAQuestSystem.curQuestDescr), GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd,
        ()=> { print("info_button"); }, null);
    }

    void AcceptQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_accept");
        GTAQuestSystem.AcceptQuest();
        if (showDoneText != null)
            StopCoroutine(showDoneText);
        // The handle is kept so that a later successful completion can stop the begin message.
        showBeginText = StartCoroutine(ShowBeginText());
    }

    void DeclineQuestButton_OnClick()
    {
        MediatorUnityAnalytics.ClickButton("quest_decline");
        GTAQuestSystem.DeclineQuest();
    }

    #endregion

    /// <summary>
    /// The done message stays up for 4 seconds and the begin message below for 5; both write to
    /// doneText.
    /// </summary>
    IEnumerator ShowDoneText()
    {
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(GTAQuestSystem.curQuestEndingText);
        yield return new WaitForSeconds(4f);
        doneText.gameObject.SetActive(false);
    }

    IEnumerator ShowBeginText()
    {
        doneText.gameObject.SetActive(true);
        doneText.text = XLocalization.Get(GTAQuestSystem.curQuestBeginText);
        yield return new WaitForSeconds(5f);
        doneText.gameObject.SetActive(false);
    }
}
