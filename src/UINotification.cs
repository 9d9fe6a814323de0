/*
 * Drives one shared notification panel. ShowNotification fills in the text and icon, hides the
 * icon when it is null, stores the click action and shows the panel. It also restarts the hide
 * timer, so a newer notification gets its full time instead of closing when the older timer runs
 * out. A click hides the panel first and then runs the stored action. The static entry goes
 * through the instance set in Awake.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text, with an icon where there is one, for some seconds; a click on it calls its action.
/// </summary>
public class UINotification : MonoBehaviour
{
    private static UINotification instance;

    public GameObject panel;
    public Text text;
    public Image icon;

    private Action onClick;
    private Coroutine hiding;

    void Awake()
    {
        instance = this;
    }

    public static void ShowNotification(Sprite icon, string text, float seconds, bool withSound, Action onClick, UINotificationParameters parameters)
    {
        instance.text.text = text;
        instance.icon.sprite = icon;
        instance.icon.enabled = icon != null;
        instance.onClick = onClick;
        instance.panel.SetActive(true);
        if (instance.hiding != null)
            instance.StopCoroutine(instance.hiding);
        instance.hiding = instance.StartCoroutine(instance.Hide(seconds));
    }

    IEnumerator Hide(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        panel.SetActive(false);
    }

    public void Notification_OnClick()
    {
        panel.SetActive(false);
        if (onClick != null) onClick();
    }
}
