/*
 * Pulses the alpha of the charPanel image whenever AchievementsManager raises OnLevelUp, after
 * reporting the current level to MediatorUnityAnalytics. One coroutine runs the pulse until
 * StopLevelUp cancels it and makes the panel fully transparent. The event subscription lasts only
 * while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class BacklightCharacterPanel : MonoBehaviour
{
    public static BacklightCharacterPanel Instance;

    public Image charPanel;

    private Coroutine CurrentCoroutine = null;

    private float constDelta = 0.06f;
    private float delta = 0.06f;
    private float maxAlpha = 1.0f;
    private float minAlpha = 0.1f;

    private void OnEnable()
    {
        AchievementsManager.OnLevelUp += ChangeLevelUp;
    }

    private void OnDisable()
    {
        AchievementsManager.OnLevelUp -= ChangeLevelUp;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    public void ChangeLevelUp(int level)
    {
        MediatorUnityAnalytics.LevelUp(AchievementsManager.CurrentLvl);
        // A level-up during an active pulse only sends analytics, so a single coroutine keeps
        // running.
        if (CurrentCoroutine == null)
        {
            CurrentCoroutine = StartCoroutine(ChangeAlfa());
        }
    }

    public void StopLevelUp()
    {
        if (CurrentCoroutine != null)
        {
            StopCoroutine(CurrentCoroutine);
            CurrentCoroutine = null;
            charPanel.color = new Color(charPanel.color.r, charPanel.color.g, charPanel.color.b, 0f);
        }
    }

    public void Add500Gold()
    {
        AchievementsManager.AddXP(500);
    }

    /// <summary>
    /// Each physics step moves alpha by delta, clamped to 0..1, and reverses at the limits: from 0
    /// it climbs 0.06, 0.12, and so on up to 1, then falls by 0.06 to about 0.1, then climbs again.
    /// </summary>
    IEnumerator ChangeAlfa()
    {
        while (true)
        {
            charPanel.color = new Color(charPanel.color.r, charPanel.color.g, charPanel.color.b, Mathf.Clamp01(charPanel.color.a + delta));
            if (charPanel.color.a <= minAlpha)
            {
                delta = constDelta;
            }
            if (charPanel.color.a >= maxAlpha)
            {
                delta = -1f * constDelta;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
