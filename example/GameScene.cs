// The start's scene: builds in code what the game's scene file holds, with blank placeholders for
// its art, and wires the buttons to the scripts' handlers as the scene would.
using System;
using System.Collections.Generic;
using System.Reflection;
using GTA2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class GameScene
{
    /// <summary>
    /// Objects made with no parent start inactive and are gathered in roots; they are switched on
    /// together at the end, so no root is active before every object and field below has been set
    /// up.
    /// </summary>
    public static void Build()
    {
        var roots = new List<GameObject>();

        // Places a scene object at (x, 0, z) relative to its parent, or in the world when the
        // parent is null.
        GameObject Obj(string name, Transform parent, float x, float z, params Type[] types)
        {
            GameObject g = Make(name, parent, false, types);
            g.transform.localPosition = new Vector3(x, 0, z);
            return g;
        }

        // A UI object gets its RectTransform at creation. A parentless object is made inactive and
        // recorded in roots, while a child stays active and follows its root. Components are added
        // only after parenting, in the order given.
        GameObject Make(string name, Transform parent, bool ui, Type[] types)
        {
            var g = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
            if (parent == null)
            {
                g.SetActive(false);
                roots.Add(g);
            }
            g.transform.SetParent(parent);
            foreach (Type type in types) g.AddComponent(type);
            return g;
        }

        // The rect is centred on the object's position: width 160 and height 40 give a rect from
        // (-80, -20) of size 160 by 40.
        GameObject UI(string name, Transform parent, float x, float y, float width, float height, params Type[] types)
        {
            GameObject g = Make(name, parent, true, types);
            g.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)g.transform).rect = new Rect(-width / 2, -height / 2, width, height);
            return g;
        }

        Text Label(string name, Transform parent, float x = 0, float y = 0) => UI(name, parent, x, y, 300, 30, typeof(Text)).GetComponent<Text>();

        // The listener is optional so that a caller can first add a component to the button itself
        // and then hook up that component's handler.
        Button Btn(string name, Transform parent, UnityAction onClick = null)
        {
            Button button = UI(name, parent, 0, 0, 160, 40, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        // The tag lets lookups by the MainCamera tag find this camera.
        Obj("MainCamera", null, 0, -10, typeof(Camera)).tag = "MainCamera";
        // CharParameters sets CharParameters.inst in Awake, and CarEnterBtn reaches the player
        // through it.
        Obj("Player", null, 0, 0, typeof(CharParameters), typeof(CharLife), typeof(ThirdPersonCharacter), typeof(ThirdPersonUserControl), typeof(AlternativeUIController));
        // The car is 3 units from the player at the origin. That equals CarEnterBtn's default
        // enterDistance of 3, and since the check is distance <= 3, the first click gets in.
        Obj("Car", null, 3, 0, typeof(CarLife));
        Obj("AdsManager", null, 0, 0, typeof(AdsManager));
        Obj("GameMenu", null, 0, 0, typeof(GameMenu));

        // These prefabs are not in roots and stay outside the scene. The passenger keeps the
        // default npcType, the enum's first value, footPassangers.
        GameObject passenger = Host.Prefab("Passenger");
        foreach (Type type in new[] { typeof(NpcTypes), typeof(CharLife), typeof(AICharacter) }) passenger.AddComponent(type);
        GameObject enemy = Host.Prefab("Enemy");
        foreach (Type type in new[] { typeof(NpcTypes), typeof(CharLife), typeof(AICharacter), typeof(Animator), typeof(AttackControllAI) }) enemy.AddComponent(type);
        // Only this prefab has the enemies kind, so GetRandomNpc(enemies) always returns it.
        enemy.GetComponent<NpcTypes>().npcType = NpcTypes.NpcType.enemies;
        // GetExactNpc matches by object name, so the key "Enemy" finds the enemy prefab.
        Obj("NpcAsset", null, 0, 0, typeof(NpcAsset)).GetComponent<NpcAsset>().npcs.AddRange(new[] { passenger, enemy });

        // The canvas, its buttons and texts.
        Transform canvas = UI("Canvas", null, 0, 0, 800, 600).transform;
        Button carButton = Btn("CarButton", canvas);
        // The CarEnterBtn lives on the button, so its Awake sets CarEnterBtn.inst once the canvas
        // root is activated.
        carButton.onClick.AddListener(carButton.gameObject.AddComponent<CarEnterBtn>().OnClick);

        QuestUI questUI = UI("QuestUI", canvas, 0, 0, 800, 600, typeof(QuestUI)).GetComponent<QuestUI>();
        // These handlers are on the QuestUI made just above, so the buttons and the QuestUI must
        // stay on the same canvas.
        questUI.questButton = Btn("QuestButton", canvas, questUI.QuestButton_OnClick);
        questUI.infoButton = Btn("InfoButton", canvas, questUI.InfoButton_OnClick);
        questUI.waitButton = Btn("WaitButton", canvas);
        questUI.waitTimerText = Label("WaitTimer", canvas);
        questUI.enemyText = Label("EnemyText", canvas);
        questUI.timeText = Label("TimeText", canvas);
        questUI.doneText = Label("DoneText", canvas);

        // The holder stays active so that its Awake registers the dialog, while the window child
        // stays hidden until GTADialogWindow.Show opens it.
        GTADialogWindow dialog = UI("Dialog", canvas, 0, 0, 800, 600, typeof(GTADialogWindow)).GetComponent<GTADialogWindow>();
        dialog.window = UI("DialogWindow", dialog.transform, 0, 0, 400, 300);
        dialog.window.SetActive(false);
        dialog.titleText = Label("DialogTitle", dialog.window.transform);
        dialog.descrText = Label("DialogDescr", dialog.window.transform);
        dialog.goldText = Label("DialogGold", dialog.window.transform);
        dialog.xpText = Label("DialogXP", dialog.window.transform);
        // Either button hides the window first and then runs the action that Show stored.
        Btn("Accept", dialog.window.transform, dialog.Accept_OnClick);
        Btn("Decline", dialog.window.transform, dialog.Decline_OnClick);

        // At y = 250, the notification sits near the top edge of the 600-high canvas.
        UINotification notification = UI("Notifications", canvas, 0, 250, 400, 60, typeof(UINotification)).GetComponent<UINotification>();
        // The panel is the button itself, so a click anywhere on a shown notification reaches
        // Notification_OnClick.
        notification.panel = Btn("Notification", notification.transform, notification.Notification_OnClick).gameObject;
        notification.panel.SetActive(false);
        notification.icon = UI("NotificationIcon", notification.panel.transform, 0, 0, 40, 40, typeof(Image)).GetComponent<Image>();
        notification.text = Label("NotificationText", notification.panel.transform);

        // PatronsText looks up this Text in its Start, so it must sit on a label.
        Label("Balance", canvas).gameObject.AddComponent<Balance>();
        Label("Patrons", canvas).gameObject.AddComponent<PatronsText>();
        Button buy = Btn("BuyPatrons", canvas);
        buy.onClick.AddListener(buy.gameObject.AddComponent<BayPatrons>().OnClick);

        // The panel goes at the canvas's upper left, (-300, 200). Its glow is yellow with alpha 0,
        // so it starts invisible, and the named sprite lets the show command print it.
        GameObject charPanel = UI("CharPanel", canvas, -300, 200, 150, 150, typeof(Image), typeof(BacklightCharacterPanel));
        Image glow = charPanel.GetComponent<Image>();
        glow.sprite = new Sprite { name = "CharPanel" };
        glow.color = new Color(1, 1, 0, 0);
        BacklightCharacterPanel backlight = charPanel.GetComponent<BacklightCharacterPanel>();
        backlight.charPanel = glow;
        Btn("Add500Gold", canvas, backlight.Add500Gold);
        Btn("StopLevelUp", canvas, backlight.StopLevelUp);

        // The profile window stays hidden until ShowProfileWindow opens it and fills ProfileText.
        AchievementsUI achievements = UI("Achievements", canvas, 0, 0, 800, 600, typeof(AchievementsUI)).GetComponent<AchievementsUI>();
        achievements.profileWindow = UI("ProfileWindow", achievements.transform, 0, 0, 400, 300);
        achievements.profileWindow.SetActive(false);
        achievements.profileText = Label("ProfileText", achievements.profileWindow.transform);

        // DownPanel is placed at y = -250 and TopPanel at y = 150. Each gets a sprite with its own
        // name and a child label whose name swaps "Panel" for "Text", for example DownText, and
        // which shows the panel's name.
        foreach (string panel in new[] { "DownPanel", "TopPanel" })
        {
            GameObject g = UI(panel, canvas, 0, panel == "DownPanel" ? -250 : 150, 800, 100, typeof(Image));
            g.GetComponent<Image>().sprite = new Sprite { name = panel };
            Label(panel.Replace("Panel", "Text"), g.transform, 0, 10).text = panel;
        }
        // TextRepainter's fields are private, so they are reached by reflection. Their names must
        // match exactly: a wrong name makes GetField return null, and the next call throws a
        // NullReferenceException.
        TextRepainter repainter = Obj("TextRepainter", null, 0, 0, typeof(TextRepainter)).GetComponent<TextRepainter>();
        FieldInfo Field(string name) => typeof(TextRepainter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        // The colour is orange-yellow (1, 0.8, 0, 1). Only DownPanel is added to the panel names
        // below; TopPanel is left out.
        Field("_textColor").SetValue(repainter, new Color(1, 0.8f, 0, 1));
        ((List<string>)Field("_spritePanelNames").GetValue(repainter)).Add("DownPanel");

        // The quests, inactive until accepted.
        BaseQuest Quest(string name, float x, float z, int gold, int xp, float time, int enemies)
        {
            // Every quest text is the quest's name plus a suffix, for example "KillQuestName";
            // these are used as localization keys.
            BaseQuest quest = Obj(name, null, x, z, typeof(BaseQuest)).GetComponent<BaseQuest>();
            // Taking the quest out of roots keeps it inactive until GTAQuestSystem.AcceptQuest
            // switches it on.
            roots.Remove(quest.gameObject);
            quest.questName = name + "Name";
            quest.questDescr = name + "Descr";
            quest.beginText = name + "Begin";
            quest.endingText = name + "End";
            quest.icon = new Sprite { name = name + "Icon" };
            quest.gold = gold;
            quest.xp = xp;
            quest.time = time;
            quest.enames = enemies;
            return quest;
        }

        // The kill quest sits at (0, 40), pays 200 gold and 600 XP, has a 180 s limit and counts 3
        // enemies.
        BaseQuest kill = Quest("KillQuest", 0, 40, 200, 600, 180, 3);
        // The job's groups add up to 2 random enemies plus 1 named "Enemy", which is 3, the same
        // as the quest's count.
        Obj("KillJob", kill.transform, 0, 0, typeof(KillEnemiesJob)).GetComponent<KillEnemiesJob>().enemies = new List<EnemyItem>
        {
            new EnemyItem { count = 2, isRandom = true, npcType = NpcTypes.NpcType.enemies },
            new EnemyItem { count = 1, keyName = "Enemy" },
        };
        // A time of 0 means the taxi quest has no limit.
        BaseQuest taxi = Quest("TaxiQuest", 0, 0, 150, 400, 0, 0);
        TaxiJob taxiJob = taxi.gameObject.AddComponent<TaxiJob>();
        taxiJob.using_onPassangerGetInTheCar = true;
        taxiJob.idText_onPassangerGetInTheCar = "PassengerIn";
        // The start and end points are children of the quest, so they stay inactive with it until
        // it is accepted.
        taxiJob.positions = new[]
        {
            new TaxiJob.DataPositions { startPosition = Obj("TaxiStart1", taxi.transform, 10, 10), endPosition = Obj("TaxiEnd1", taxi.transform, 40, 10) },
            new TaxiJob.DataPositions { startPosition = Obj("TaxiStart2", taxi.transform, 10, -10), endPosition = Obj("TaxiEnd2", taxi.transform, 40, -10) },
        };
        // GTAQuestSystem offers quests in list order, kill first and then taxi. Because it is a
        // root, its Start, and with it the first wait, runs only after activation.
        Obj("QuestSystem", null, 0, 0, typeof(GTAQuestSystem)).GetComponent<GTAQuestSystem>().quests.AddRange(new[] { kill, taxi });

        // The endless taxi, after the car button that it listens to.
        TaxiPermanently fares = Obj("Taxi", null, 0, 0, typeof(TaxiPermanently)).GetComponent<TaxiPermanently>();
        // The mark is a root object of its own, not a child of the taxi, so its position is free
        // to follow its target.
        fares.taxiMiniMapMark = Obj("TaxiMark", null, 0, 0, typeof(MiniMapMark)).GetComponent<MiniMapMark>();
        fares.positions = new[]
        {
            new TaxiPermanently.DataPositions { startPosition = Obj("FareStart1", fares.transform, -10, 10), endPosition = Obj("FareEnd1", fares.transform, -40, 10) },
            new TaxiPermanently.DataPositions { startPosition = Obj("FareStart2", fares.transform, -10, -10), endPosition = Obj("FareEnd2", fares.transform, -40, -10) },
        };

        // The roots are activated in the order they were created, because the foreach walks the
        // list in order.
        foreach (GameObject root in roots) root.SetActive(true);
    }
}
