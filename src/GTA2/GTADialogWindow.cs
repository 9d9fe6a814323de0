/*
 * Runs one shared quest dialog. Show writes the title, description, gold and XP into the texts,
 * stores both callbacks and opens the window. Either button hides the window before running its
 * stored callback, if there is one, so a callback that calls Show again reopens it. Show works
 * through the instance set in Awake, so an awakened dialog must exist in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GTA2
{
    /// <summary>
    /// The quest dialog: a window with the quest's texts and reward, and Accept and Decline buttons.
    /// </summary>
    public class GTADialogWindow : MonoBehaviour
    {
        private static GTADialogWindow instance;

        public GameObject window;
        public Text titleText;
        public Text descrText;
        public Text goldText;
        public Text xpText;

        private Action onAccept;
        private Action onDecline;

        void Awake()
        {
            instance = this;
        }

        public static void Show(string title, string descr, int gold, int xp, Action onAccept, Action onDecline)
        {
            instance.titleText.text = title;
            instance.descrText.text = descr;
            instance.goldText.text = gold.ToString();
            instance.xpText.text = xp.ToString();
            instance.onAccept = onAccept;
            instance.onDecline = onDecline;
            instance.window.SetActive(true);
        }

        public void Accept_OnClick()
        {
            Close(onAccept);
        }

        public void Decline_OnClick()
        {
            Close(onDecline);
        }

        void Close(Action action)
        {
            window.SetActive(false);
            if (action != null) action();
        }
    }
}
