// Scene 1: the NGUI interface: the menu panels GUI_Control switches between, their labels and
// buttons, the mission and weapon displays, and the inspector values of the managers that fill them.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        static readonly string[] PanelPaths =
        {
            "Container_Background/Panel_Background",       // 0
            "Container_Missions/Panel_Missions",           // 1 (and 24, the missions menu)
            "Container_Stats/Pnl_Stats_BtnsDown",          // 2
            "Container_DuelInfo/Panel_DuelInfo",           // 3
            "Container_Shop/Panel_Shop",                   // 4
            "Container_Weapons/Panel_Weapons",             // 5
            "Container_InGame/Panel_InGame",               // 6
            "Container_Pause/Panel_Pause",                 // 7
            "Container_Continue/Panel_Continue",           // 8
            "Container_FinishMenu/Panel_FinishMenu",       // 9
            "Container_RUSure/Panel_RUSure",               // 10
            "Container_FinishOverlay/Panel_FinishOverlay", // 11
            "Container_Gameplay/Pnl_Gameplay",             // 12
            "Container_News/Panel_News",                   // 13
            "Container_Weapons/Panel_SingleWpnMenu",       // 14
            "Container_Boss/Panel_BossMenu",               // 15
            "Container_BossFinish/Panel_BossFinish",       // 16
            "Container_MenuTop/Pnl_MenuTop",               // 17
            "Container_MenuBottom/Pnl_MenuBottom",         // 18
            "Container_DuelResult/Panel_DuelResult",       // 19
            "Container_DuelPause/Panel_DuelPause",         // 20
            "Container_RankSwitch/Panel_RankSwitch",       // 21
            "Container_ShortMessage/Panel_ShortMessage",   // 22
            "Container_Share/Panel_Share",                 // 23
        };

        // The panels the main menu shows when the game starts.
        static readonly int[] ShownAtStart = { 0, 1, 2, 17, 18 };

        static GameObject[] panels;

        // A menu panel: faded in and out by its play tween, its colliders blocked under dialogs.
        static GameObject Panel(int i)
        {
            // Every panel wakes with the scene; the hidden ones are transparent and switch
            // themselves off after their first frame (disableAtStart).
            GameObject p = Go(ui, PanelPaths[i]);
            UIPanel up = p.Add<UIPanel>();
            GUI_PnlColliders pc = p.Add<GUI_PnlColliders>();
            pc.collidersInPanel = new GameObject[0];
            Fade(p);
            Toggler(p);
            bool shown = System.Array.IndexOf(ShownAtStart, i) >= 0;
            up.alpha = shown ? 1 : 0;
            // Menus draw over the main menu and the run, the shop, the single-weapon panel and the
            // pause menu over theirs, dialogs and messages over everything.
            up.depth = i == 10 || i == 22 ? 10 : i == 4 || i == 14 || i == 7 ? 5 : shown || i == 6 || i == 12 ? 1 : 2;
            // The rank switch and short messages can come up in the first frames, so they start
            // switched off rather than switching themselves off then.
            pc.disableAtStart = !shown && i != 21 && i != 22;
            if (i == 21 || i == 22) p.Off();
            if (shown) p.GetComponent<TweenAlpha>().Play(true);
            return p;
        }

        static void Interface()
        {
            panels = new GameObject[PanelPaths.Length + 1];
            for (int i = 0; i < PanelPaths.Length; i++) panels[i] = Panel(i);
            // The missions menu (state 24) is the missions panel, moved up with its way back.
            panels[24] = panels[1];
            gc.menuPanels = panels;
            Go(ui, "Container_FinishOverlay").Add<TweenPosition>();

            TopAndBottom();
            GameplayHud();
            Dialogs();
            PauseMenu();
            Missions();
            Weapons();
            Effects();
            Atlases();
            Bosses(spawnerObj.GetComponent<EnemySpawner>());
            PanelButtons();
        }

        static void TopAndBottom()
        {
            GameObject top = panels[17], bottom = panels[18];
            // The coins and kits stay on screen; their panel slides between its menu and game places.
            gc.coinsPanel = Go(ui, "Container_Coins/CoinsPanel");
            TweenPosition slide = gc.coinsPanel.Add<TweenPosition>();
            slide.from = new Vector3(0, 500, 0);
            slide.to = new Vector3(200, 540, 0);
            slide.duration = 0.2f;
            Toggler(gc.coinsPanel).disableWhenFinished = UIPlayTween.DisableCondition.DoNotDisable;
            gc.coinsLabelObj = Label(gc.coinsPanel, "Lbl_Coins").gameObject;
            Toggler(gc.coinsLabelObj);
            gc.repairLabelObj = Label(gc.coinsPanel, "Lbl_RepairKits").gameObject;
            Toggler(gc.repairLabelObj);
            gc.homeButtonExclamation = Go(top, "Sprite_HomeExclamation");

            Go(bottom, "Sprite_2PExclamation").Off();
            foreach (string b in new[] { "Logo/Btn_2P_Game", "Btn_NewBossFight" })
            {
                GameObject btn = Go(bottom, b);
                TweenScale pulse = btn.Add<TweenScale>();
                pulse.tweenGroup = 2;
                pulse.style = UITweener.Style.PingPong;
                pulse.to = Vector3.one * 1.1f;
            }
            Go(bottom, "Tut_Hand_Boss").Off();
            Go(bottom, "Tut_Hand_2P").Off();
            // The weapons menu, and its way back to the main menu.
            GameObject weapons = Go(bottom, "Btn_Weapons");
            MenuButton(weapons, 5);
            Toggles(weapons, panels[1], panels[2], panels[17], panels[18], panels[5]);
            Label(weapons, "Label", "WEAPONS");
            GameObject weaponsBack = Go(panels[5], "Btn_Back");
            BackButton(weaponsBack).myBackWas = 1;
            weaponsBack.Add<GUI_AndroidBack>();
            Toggles(weaponsBack, panels[1], panels[2], panels[17], panels[18]);
            Button(Go(bottom, "Btn_Play"), gc, "StartGame");
            MenuButton(Go(bottom, "Btn_Play"), 6);
            Toggles(Go(bottom, "Btn_Play"), panels[0], panels[1], panels[2], panels[17], panels[18], gc.coinsPanel, panels[6], panels[12]);
            Label(bottom, "Btn_Play/Label", "PLAY");

            gc.bossButtonExclamation = Go(bottom, "Btn_NewBossFight/Sprite_Exclamation");
            gc.unlockedBossFightExclamation = Go(panels[15], "Sprite_Exclamation");
            gc.unlockedBossButton = Go(panels[15], "Btn_UnlockedBoss");
            gc.bossButtons = new GameObject[3];
            gc.bossQuasiButtons = new GameObject[3];
            GameObject[] levels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // A boss's button comes on when its fight is unlocked; its stand-in till then tells
                // how far off it is.
                gc.bossButtons[i] = Go(panels[15], "Btn_Boss_" + (i + 1)).Off();
                gc.bossQuasiButtons[i] = Go(panels[15], "QuasiBtn_Boss_" + (i + 1));
                levels[i] = Go(panels[15], "LevelInfoBoss_" + (i + 1)).Off();
                Label(levels[i], "BkgndLevel/Label");
                Go(levels[i], "BkgndReward").Add<UISprite>();
                Label(levels[i], "BkgndReward/Label");
            }
            gc.levelInfoBoss_1 = levels[0];
            gc.levelInfoBoss_2 = levels[1];
            gc.levelInfoBoss_3 = levels[2];

            gc.sfxButtons = new[] { Go(panels[2], "Btn_Sfx"), Go(panels[7], "Btn_Sfx") };
            gc.musicButtons = new[] { Go(panels[2], "Btn_Music"), Go(panels[7], "Btn_Music") };
            foreach (GameObject b in gc.sfxButtons) Toggle(b, "Sfx");
            foreach (GameObject b in gc.musicButtons) Toggle(b, "Music");

            // The rank wheel on the finish menu and the rank switch panel.
            GameObject rank = Go(panels[9], "Anchor_TopRight/Bkgnd_RankHeadline");
            for (int i = 1; i <= 4; i++) Sprite(rank, "Ranks_Container/Bkgnd_Rank_0" + i);
            Label(rank, "Label_Rank");
            GameObject sw = Go(panels[21], "Bkgnd_RankHeadline");
            Toggler(sw);
            Go(sw, "Bkgnd_Rank").Add<UITexture>();
            Sprite(sw, "Bkgnd_Rank/Bkgnd_RankGlow");
            Label(sw, "Label_Rank");

            gc.fbCoins = 100;
            gc.twtCoins = 100;
            gc.instaCoins = 100;
            // Shown in testing mode only: ends the run at once.
            gc.forceFinishButton = Go(panels[12], "Btn_ForceFinish").Off();
            Button(gc.forceFinishButton, gc, "FinishOnDemand");
            gc.forceFinishButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "ForceFinish"));
            Label(gc.forceFinishButton, "Label", "FINISH");
        }

        // Pause, and from the pause menu resume, restart or quit (the last two ask first).
        static void PauseMenu()
        {
            GameObject pause = Go(panels[6], "Btn_Pause");
            Button(pause, gc, "PauseByButton");
            pause.Add<GUI_AndroidBack>();
            GameObject resume = Go(panels[7], "Btn_Resume");
            MenuButton(resume, 6);
            resume.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "ResumeGame"));
            Toggles(resume, panels[7], panels[1], panels[0], panels[6], gc.coinsPanel);
            resume.Add<GUI_AndroidBack>();
            Label(resume, "Label", "RESUME");
            // A run quit before its end is not counted as played.
            gc.quitButton = Go(panels[7], "Btn_Quit");
            Asking(gc.quitButton, "QuitPlay", "Quit This Game?", panels[7], panels[18], panels[2], null, null);
            gc.quitButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "SetPlaythroughsForQuit"));
            Asking(Go(panels[7], "Btn_Restart"), "Restart", "Restart This Game?", panels[7], panels[6], null, panels[0], panels[1]);
            Asking(Go(panels[9], "Btn_Home"), "QuitPlay", "Back To The Main Menu?", panels[9], panels[18], panels[2], null, null);
            // Play again from the finish screen: straight away, counted as a new playthrough.
            GameObject replay = Go(panels[9], "Btn_Replay");
            Button(replay, gc, "RestartGame");
            GUI_MenuChange toGame = replay.Add<GUI_MenuChange>();
            toGame.nextMenuState = 6;
            replay.GetComponent<UIButton>().onClick.Add(new EventDelegate(toGame, "MenuChange"));
            Toggles(replay, panels[11], panels[9], panels[1], panels[0], panels[6]);
            Label(replay, "Label", "PLAY AGAIN");
        }

        static void GameplayHud()
        {
            GameObject hud = panels[12];
            gc.healthBarComplete = Go(hud, "HealthBar");
            gc.p2_healthBarComplete = Go(hud, "HealthBar_P2");
            foreach (GameObject bar in new[] { gc.healthBarComplete, gc.p2_healthBarComplete })
            {
                Sprite(bar, "Foreground", "health");
                Go(bar, "Foreground").Add<TweenColor>();
            }
            gc.ammoBarComplete = Go(hud, "AmmoBar");
            Sprite(gc.ammoBarComplete, "Foreground");
            Label(gc.ammoBarComplete, "Label");
            gc.ammoShieldMiniBar = Sprite(hud, "AmmoShieldMiniBar").gameObject;
            gc.barsSize = new Vector2(200, 20);
            gc.survivedStatsLabelObj = Label(panels[9], "Lbl_Survived").gameObject;

            gc.wavePanel = Go(hud, "WavePanel");
            Fade(gc.wavePanel, 0.3f);
            // Each wave's call fades the banner in afresh; the call that ends it hides it at once.
            UIPlayTween banner = Toggler(gc.wavePanel);
            banner.playDirection = 1;
            banner.resetOnPlay = true;
            Label(gc.wavePanel, "Label");
            Toggler(Go(gc.wavePanel, "Label"));
            Toggler(Go(gc.wavePanel, "Label/EnemyIcons/Bkgnd_SwooshGlow"));
            Toggler(Go(gc.wavePanel, "Background"));
            gc.enemyWaveIcons = new GameObject[5];
            for (int i = 0; i < 5; i++) gc.enemyWaveIcons[i] = Sprite(gc.wavePanel, "Label/EnemyIcons/Icon_" + i).gameObject;
            gc.waveSpriteNames = new[] { "boat", "boat", "ship", "ship", "zigzag", "zigzag", "destroyer", "submarine", "submarine" };
            gc.waveCoin = Go(hud, "WaveCoin");
            gc.waveCoin.Add<TweenScale>();
            Label(gc.waveCoin, "Label_Multiplier");

            gc.roundsPanel = Go(hud, "RoundsPanel");
            Toggler(gc.roundsPanel);
            foreach (string n in new[] { "Lbl_DuelSwipe_P1", "Lbl_DuelSwipe_P2" }) { Label(gc.roundsPanel, n); Toggler(Go(gc.roundsPanel, n)); }
            foreach (string n in new[] { "Bkgnd_DuelSwipe_P1", "Bkgnd_DuelSwipe_P2" }) Toggler(Go(gc.roundsPanel, n));
            Go(gc.roundsPanel, "Bkgnd_RoundWon").Off();
            gc.duelMedalsParent = Go(hud, "DuelMedals");
            foreach (string n in new[] { "Anchor_BottomLeft/MedalIconR1", "Anchor_BottomLeft/MedalIconR2", "Anchor_TopRight/MedalIconR1", "Anchor_TopRight/MedalIconR2" })
            {
                Sprite(gc.duelMedalsParent, n, "DuelMedal_Empty");
                Toggler(Go(gc.duelMedalsParent, n));
            }
            gc.playerSeparator = Go(hud, "PlayerSeparator").Off();

            // The mines countdown fades in when played forward and out, hidden, when played back;
            // each second's number fades in and out.
            gc.minesCntdwnPanelObj = Go(hud, "MinesCountdown").Off();
            Fade(gc.minesCntdwnPanelObj);
            Toggler(gc.minesCntdwnPanelObj).playDirection = 1;
            GameObject minesTime = Go(gc.minesCntdwnPanelObj, "Lbl_MinesTime");
            minesTime.Add<UILabel>();
            Fade(minesTime, 0.25f);
            minesTime.Add<TweenScale>();
            GUI_MinesCountdown mc = minesTime.Add<GUI_MinesCountdown>();
            mc.myPanel = gc.minesCntdwnPanelObj;
            // A warning that shows for a moment each time it is played.
            gc.outOfAmmoPanel = Go(hud, "OutOfAmmo").Off();
            TweenAlpha flash = Fade(gc.outOfAmmoPanel, 1.5f);
            flash.from = 1;
            UIPlayTween fp = Toggler(gc.outOfAmmoPanel);
            fp.playDirection = 1;
            fp.resetOnPlay = true;
            fp.disableWhenFinished = UIPlayTween.DisableCondition.DisableAfterForward;
            Label(gc.outOfAmmoPanel, "Lbl_OutOfAmmo");

            gc.tutorialHand = Go(hud, "TutorialHand").Off();
            Label(gc.tutorialHand, "Sprite_Hand/Label_Hand");
            mc.tutorialHand = gc.tutorialHand;
            gc.tutorialInfo = Go(hud, "TutorialInfo").Off();
            Label(gc.tutorialInfo, "Label");
            // The tutorial's hand and hint go when the gameplay HUD goes.
            hud.Add<OnDisableMe>().toDeactivates = new[] { gc.tutorialHand, gc.tutorialInfo };

            // The continue countdown: continue for kits, or watch a video for the missing ones.
            GameObject cont = panels[8];
            Label(cont, "Btn_Continue/Lbl_ContinuePrice/Label");
            Button(Go(cont, "Btn_Continue"), gc, "CheckForContinueGame");
            GameObject video = Go(cont, "Btn_VideoContinue").Off();
            Label(video, "Label", "WATCH A VIDEO TO CONTINUE");
            gc.continueProgress = Sprite(cont, "ContinueProgress").gameObject;

            GameObject duelResult = panels[19];
            Go(duelResult, "P1_WinLose/Background").Add<UITexture>();
            Go(duelResult, "P2_WinLose/Background").Add<UITexture>();
            Label(duelResult, "P1_Score");
            Label(duelResult, "P2_Score");
            Label(panels[20], "Lbl_Paused");
        }

        static void Dialogs()
        {
            GameObject rusr = panels[10];
            gc.rusrElements = new[]
            {
                Label(rusr, "Bkgnd_R.U.SureBody/Lbl_Question").gameObject,
                Go(rusr, "Bkgnd_R.U.SureBody/Btn_Yes"),
                Go(rusr, "Bkgnd_R.U.SureBody/Btn_Back"),
                Go(rusr, "Bkgnd_R.U.SureBody/Btn_GetCoins").Off(),
            };
            GUI_RUSR_Yes yes = gc.rusrElements[1].Add<GUI_RUSR_Yes>();
            yes.rusrPanel = rusr;
            Button(gc.rusrElements[1], yes, "ExecuteCommand");
            // Back from the dialog: it fades out over the panel that stays shown under it, and the
            // continue countdown under it runs on.
            BackButton(gc.rusrElements[2]).tweenNext = false;
            gc.rusrElements[2].GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "UnpauseCountdown"));
            gc.rusrElements[2].Add<GUI_AndroidBack>();
            GameObject share = panels[23];
            gc.shareElements = new[]
            {
                Label(share, "Lbl_Caption").gameObject,
                Go(share, "Btn_Yes"),
                Go(share, "Btn_Back"),
                Go(share, "Texture_Share"),
                Label(share, "Lbl_Title").gameObject,
            };
            GUI_RUSR_Yes shareYes = gc.shareElements[1].Add<GUI_RUSR_Yes>();
            shareYes.rusrPanel = share;
            Button(gc.shareElements[1], shareYes, "ExecuteCommand");
            BackButton(gc.shareElements[2]).tweenNext = false;
            gc.shareElements[2].Add<GUI_AndroidBack>();
            gc.shareElements[3].Add<UITexture>();
            GUI_BackBtn shopBack = BackButton(Go(panels[4], "Container_MainShop/Btn_Back"));
            // Back to the continue countdown, the main menu's background that came up under the
            // shop goes again.
            shopBack.backgroundPanel = panels[0];
            shopBack.gameObject.Add<GUI_AndroidBack>();
            // The get-coins button opens the shop over the main menu.
            GameObject getCoins = Go(panels[17], "Btn_GetCoins");
            MenuButton(getCoins, 4);
            getCoins.GetComponent<UIButton>().onClick.Add(new EventDelegate(shopBack, "MyBackWas"));
            Toggles(getCoins, panels[4]);
            Label(getCoins, "Label", "GET COINS");
            CoinShop(Go(panels[4], "Container_MainShop"));
            BackButton(Go(panels[14], "Btn_Back")).gameObject.Add<GUI_AndroidBack>();
            // A short message closes on a tap; its fade-out's end lets the next one show.
            GameObject msg = panels[22];
            GUI_ShortMessage sm = msg.Add<GUI_ShortMessage>();
            sm.messageLabel = Label(msg, "Lbl_Message").gameObject;
            Button(msg, sm, "GoBack");
            msg.Add<GUI_AndroidBack>();
            msg.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(gc, "ShortMessageClosed"));
        }

        // The coin shop: tabs that swap the packages in one scrolling list, each package a purchase.
        static readonly string[][] Packages =
        {
            new[] { "Coins", "1 000 COINS" }, new[] { "Coins", "5 000 COINS" }, new[] { "Coins", "20 000 COINS" },
            new[] { "Kits", "5 REPAIR KITS" }, new[] { "Kits", "20 REPAIR KITS" },
            new[] { "Extras", "COIN DOUBLER" }, new[] { "Extras", "TWO PLAYER DUEL" },
        };

        static void CoinShop(GameObject shop)
        {
            GameObject list = Go(shop, "Container_ScrollView/ScrollPanel");
            list.Add<UIScrollView>();
            GameObject master = Go(shop, "Container_ScrollView/Bkgnd_ScrollView");
            master.Tappable();
            GUI_AutoScroll auto = master.Add<GUI_AutoScroll>();
            auto.objToAutoScroll = list;
            auto.timeout = 3;
            auto.speed = 0.5f;
            Dictionary<string, List<GameObject>> byTab = new Dictionary<string, List<GameObject>>();
            for (int i = 0; i < Packages.Length; i++)
            {
                GameObject pkg = Go(list, "Package_" + i);
                pkg.Tappable();
                GUI_IncreaseCoins ic = pkg.Add<GUI_IncreaseCoins>();
                ic.buyingInApp = true;
                ic.packageIndex = i;
                Label(pkg, "Label", Packages[i][1]);
                if (Packages[i][0] != "Coins") pkg.Off();
                if (!byTab.ContainsKey(Packages[i][0])) byTab[Packages[i][0]] = new List<GameObject>();
                byTab[Packages[i][0]].Add(pkg);
            }
            // Free stuff: a video for coins or for a repair kit.
            AdColonyManager ads = Go("AdColonyManager").Add<AdColonyManager>();
            byTab["Free"] = new List<GameObject>();
            foreach (string[] free in new[] { new[] { "Btn_FreeCoins", "PlayVideoForCoins" }, new[] { "Btn_FreeKits", "PlayVideoForKits" } })
            {
                GameObject b = Go(list, free[0]).Off();
                Button(b, ads, free[1]);
                b.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "EnteredFreeStuff"));
                byTab["Free"].Add(b);
            }
            ads.freeCoinsLabel = Label(Go(list, "Btn_FreeCoins"), "Label");
            ads.freeKitsLabel = Label(Go(list, "Btn_FreeKits"), "Label");
            // And sharing, each network's button showing its prize; the share's dialogs come back
            // to the shop.
            foreach (string[] share in new[] { new[] { "Btn_Facebook", "AskForFBPermission" }, new[] { "Btn_Twitter", "AskForTwtPermission" }, new[] { "Btn_Instagram", "AskForInstaPost" } })
            {
                GameObject b = Go(list, share[0]).Off();
                Button(b, gc, share[1]);
                byTab["Free"].Add(b);
            }
            gc.fbCoinlabel = Label(list, "Btn_Facebook/Lbl_Coins").gameObject;
            gc.twtCoinlabel = Label(list, "Btn_Twitter/Lbl_Coins").gameObject;
            gc.instaCoinlabel = Label(list, "Btn_Instagram/Lbl_Coins").gameObject;
            foreach (KeyValuePair<string, List<GameObject>> tab in byTab)
            {
                GameObject t = Go(shop, "Tabs/Tab_" + tab.Key);
                t.Tappable();
                GUI_ShopMenu m = t.Add<GUI_ShopMenu>();
                m.packages = tab.Value.ToArray();
                m.containers = new GameObject[0];
                m.scrollPanel = list;
                Label(t, "Label", tab.Key.ToUpper());
            }
        }

        // A music or sound button: a tap turns it on or off.
        static void Toggle(GameObject b, string what)
        {
            b.Add<UISprite>();
            GUI_ToggleButton t = b.Add<GUI_ToggleButton>();
            t.toggleWhat = what;
            Button(b, t, "Toggle");
            Label(b, "Label", what.ToUpper());
        }

        // A button that sets the menu state when clicked (GUI_MenuChange, wired to its click).
        static GUI_MenuChange MenuButton(GameObject g, int state)
        {
            GUI_MenuChange m = g.Add<GUI_MenuChange>();
            m.nextMenuState = state;
            g.Tappable();
            g.Add<UIButton>().onClick.Insert(0, new EventDelegate(m, "MenuChange"));
            return m;
        }

        // A button that asks first: it opens the are-you-sure dialog (menu state 10) set up to run
        // the command on yes and to show and hide the given panels; its own panel takes no taps
        // under the dialog.
        static GUI_RUSR_Calling Asking(GameObject g, string command, string headline, GameObject thisPanel, GameObject next,
            GameObject additionalNext, GameObject background, GameObject additional)
        {
            GUI_RUSR_Calling c = g.Add<GUI_RUSR_Calling>();
            c.yesCommand = command;
            c.headline = headline;
            c.thisPanel = thisPanel;
            c.nextPanel = next;
            c.additionalNextPanel = additionalNext;
            c.backgroundPanel = background;
            c.additionalPanel = additional;
            c.rusrPanel = panels[10];
            c.rusrHeadlineLabel = gc.rusrElements[0];
            MenuButton(g, 10);
            g.GetComponent<UIButton>().onClick.Add(new EventDelegate(c, "SetRUSure"));
            g.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc.rusrElements[2].GetComponent<GUI_BackBtn>(), "MyBackWas"));
            g.GetComponent<UIButton>().onClick.Add(new EventDelegate(thisPanel.GetComponent<GUI_PnlColliders>(), "DisableColliders"));
            Toggles(g, panels[10]);
            Label(g, "Label", command.ToUpper());
            return c;
        }

        // A back button: its click swaps the panel shown for the one it came from (PlayTweens).
        static GUI_BackBtn BackButton(GameObject g)
        {
            GUI_BackBtn b = g.Add<GUI_BackBtn>();
            b.GUI_controller = Go("GUI_Control");
            b.tweenMe = true;
            b.tweenNext = true;
            Button(g, b, "PlayTweens");
            // When the panel it goes back to has come up, that panel's buttons take taps again
            // (timed by a tween outside the panels, which keeps running as they hide).
            TweenAlpha timer = Fade(Go("BackTimers/" + Device.PathOf(g).Replace("/", "_")), 0.25f);
            UIPlayTween wait = g.AddComponent<UIPlayTween>();
            wait.tweenTarget = timer.gameObject;
            wait.resetOnPlay = true;
            wait.onFinished.Add(new EventDelegate(b, "EnablePreviousColliders"));
            return b;
        }

        // Each panel's buttons (objects that take taps) are what GUI_PnlColliders blocks under a
        // dialog; a panel's buttons take taps again when it has faded in.
        static void PanelButtons()
        {
            // The missions panel stands twice (1 and 24) and is set up once.
            foreach (GameObject p in new HashSet<GameObject>(panels))
            {
                GUI_PnlColliders pc = p.GetComponent<GUI_PnlColliders>();
                List<GameObject> buttons = new List<GameObject>(pc.collidersInPanel);
                foreach (BoxCollider c in p.GetComponentsInChildren<BoxCollider>(true))
                {
                    Transform t = c.transform;
                    while (t.parent != null && t.GetComponent<GUI_PnlColliders>() == null) t = t.parent;
                    if (t.gameObject == p && !buttons.Contains(c.gameObject)) buttons.Add(c.gameObject);
                }
                pc.collidersInPanel = buttons.ToArray();
                p.GetComponent<UIPlayTween>().onFinished.Add(new EventDelegate(pc, "EnableColliders"));
            }
        }

        static void Missions()
        {
            MissionManager mm = missionManagerObj.Add<MissionManager>();
            mm.missionCoinsIncrement = 10;
            mm.printCoinsAfterHowManyMissions = 3;
            mm.boss_1_reward = 500; mm.boss_2_reward = 1000; mm.boss_3_reward = 1500;
            mm.boss_1_levelReward = 500; mm.boss_2_levelReward = 1000; mm.boss_3_levelReward = 1500;
            mm.boss_1_levelIncrement = 100; mm.boss_2_levelIncrement = 200; mm.boss_3_levelIncrement = 300;
            mm.duelGameUnlockAt = 6;
            mm.fighterAt = 5; mm.veteranAt = 10; mm.eliteAt = 15;
            mm.laserUnlockAt = 4; mm.shieldUnlockAt = 6; mm.homingUnlockAt = 8; mm.machineGunUnlockAt = 10;
            mm.torpedoUnlockAt = 12; mm.clusterUnlockAt = 14; mm.flamethrowerUnlockAt = 16;
            mm.missionIconSprites = new string[20];
            for (int i = 0; i < 20; i++) mm.missionIconSprites[i] = "mission_icon_" + i;

            GameObject p = panels[1];
            mm.missionObjs = new GameObject[3];
            mm.missionFinishedLights = new GameObject[3];
            mm.missionSkips = new GameObject[3];
            mm.missionIconObjs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject m = Go(p, "Mission_" + (i + 1));
                mm.missionObjs[i] = m;
                Label(m, "Label");
                mm.missionIconObjs[i] = Sprite(m, "Icon").gameObject;
                mm.missionFinishedLights[i] = Go(m, "Light").Off();
                mm.missionFinishedLights[i].Add<TweenScale>();
                GameObject skip = Go(m, "Btn_Skip");
                GUI_SkipMission sk = skip.Add<GUI_SkipMission>();
                sk.missionLabelNo = i + 1;
                Button(skip, sk, "OnClickSkipMission");
                mm.missionSkips[i] = skip;
            }
            // The missions menu (state 24): the list moves up and gets its way back, whatever its alpha.
            p.GetComponent<GUI_PnlColliders>().alphaIndependent = true;
            GameObject open = Go(panels[18], "Btn_Missions");
            MenuButton(open, 24);
            Toggles(open, panels[2], panels[17], panels[18]);
            open.GetComponent<UIButton>().onClick.Add(new EventDelegate(p.GetComponent<GUI_PnlColliders>(), "EnableMissionsExit"));
            Label(open, "Label", "MISSIONS");
            GameObject exit = Go(p, "Btn_MissionsBack").Off();
            GUI_BackBtn exitBack = BackButton(exit);
            exitBack.myBackWas = 1;
            exitBack.tweenMe = false;
            exit.Add<GUI_AndroidBack>();
            Toggles(exit, panels[2], panels[17], panels[18]);
            exit.GetComponent<UIButton>().onClick.Add(new EventDelegate(p.GetComponent<GUI_PnlColliders>(), "DisableMissionsExit"));
            p.GetComponent<GUI_PnlColliders>().collidersInPanel = new[] { exit };
            mm.allMissionsCompleteImage = Go(p, "AllMissionsComplete").Off();
            Toggler(mm.allMissionsCompleteImage);
            mm.missionInfoLabel1 = Label(p, "MissionsInfo/Label_1").gameObject;
            mm.missionInfoLabel2 = Label(p, "MissionsInfo/Label_2").gameObject;
            GUI_MissionsInfo info1 = mm.missionInfoLabel1.Add<GUI_MissionsInfo>();
            GUI_MissionsInfo info2 = mm.missionInfoLabel2.Add<GUI_MissionsInfo>();
            info1.otherLabel = mm.missionInfoLabel2.transform;
            info2.otherLabel = mm.missionInfoLabel1.transform;
            info1.clipBackground = info2.clipBackground = Go(p, "MissionsInfo").transform;
            info1.scrollSpeed = info2.scrollSpeed = 50;

            GameObject hud = panels[12];
            mm.missionIconSmallObjs = new GameObject[3];
            mm.missionLabelObjs = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                mm.missionIconSmallObjs[i] = Sprite(hud, "MissionIconsSmall/Icon_" + (i + 1)).gameObject.At(0, -40 * i, 0);
                mm.missionLabelObjs[i] = Label(mm.missionIconSmallObjs[i], "Label").gameObject;
            }
            mm.missionCoinsIconObj = Sprite(hud, "MissionIconsSmall/Icon_Coins").gameObject;
            mm.missionCoinsLabelObj = Label(hud, "MissionIconsSmall/Icon_Coins/Label").gameObject;
            mm.statsLabel = Label(p, "Lbl_Stats").gameObject;
            GUI_StatsLabel stats = mm.statsLabel.Add<GUI_StatsLabel>();
            stats.nGuiCam = Go("UI Root (2D)/NGUI_Camera").GetComponent<Camera>();
            // The missions menu shows the stats as they are now.
            open.GetComponent<UIButton>().onClick.Add(new EventDelegate(stats, "SetStatsText"));
        }

        static void Effects()
        {
            GameObject fx = Go(ui, "Panel_Effects");
            GUI_Effects e = fx.Add<GUI_Effects>();
            e.nGuiCam = Go("UI Root (2D)/NGUI_Camera").GetComponent<Camera>();
            e.coinEffects = new GameObject[4];
            e.flashEffects = new GameObject[2];
            for (int i = 0; i < e.coinEffects.Length; i++)
            {
                GameObject c = Go(fx, "CoinEffect_" + i).Off();
                Sprite(c, "Sprite_Coin", "atlas_coin_01");
                Label(c, "Sprite_Coin/Lbl_CoinsMultiplier");
                Label(c, "Lbl_CoinsNo");
                c.Add<TweenPosition>();
                c.Add<TweenAlpha>();
                e.coinEffects[i] = c;
            }
            for (int i = 0; i < e.flashEffects.Length; i++)
            {
                e.flashEffects[i] = Go(fx, "FlashEffect_" + i).Off();
                e.flashEffects[i].Add<UISprite>();
                e.flashEffects[i].Add<TweenAlpha>();
            }

            // The news screen (menu state 13), opened from the top menu's news button.
            GameObject news = panels[13];
            GameObject openNews = Go(panels[17], "Btn_News");
            MenuButton(openNews, 13);
            Toggles(openNews, panels[1], panels[2], panels[17], panels[18], panels[13]);
            Label(openNews, "Label", "NEWS");
            GameObject newsBack = Go(news, "Btn_Back");
            BackButton(newsBack).myBackWas = 1;
            newsBack.Add<GUI_AndroidBack>();
            Toggles(newsBack, panels[1], panels[2], panels[17], panels[18]);

            // The credits, over the main menu.
            GameObject credits = Go(ui, "Container_Credits/Panel_Credits");
            credits.Add<UIPanel>().depth = 5;
            GUI_PnlColliders cp = credits.Add<GUI_PnlColliders>();
            cp.collidersInPanel = new GameObject[0];
            cp.disableAtStart = true;
            credits.GetComponent<UIPanel>().alpha = 0;
            Fade(credits);
            Toggler(credits);
            Label(credits, "Lbl_Credits").gameObject.Add<GUI_CreditsLabel>();
            // The top menu's Menu/Back button opens and closes them (the back key too, while open).
            GameObject openCredits = Go(panels[17], "Btn_MainMenu");
            Button(openCredits, null, null);
            openCredits.Add<GUI_MainMenuBtn>();
            openCredits.Add<GUI_AndroidBack>().escapeActive = false;
            Toggles(openCredits, credits);
            Label(openCredits, "Label", "Menu");
            GUI_News n = Go("GUI_Control").GetComponent<GUI_News>();
            n.newsScrollPanel = Go(news, "ScrollPanel");
            n.newsScrollPanel.Add<UIScrollView>();
            n.newsScrollPanel.Add<GUI_NewsSorter>();
            n.newsTextLabelObj = Label(n.newsScrollPanel, "Lbl_NewsText").gameObject;
            n.newsTextureObj = Go(n.newsScrollPanel, "Texture_News");
            n.newsTextureObj.Add<UITexture>();
            n.menuExclamation = Go(panels[17], "Btn_News/Sprite_Exclamation").Off();
            openNews.GetComponent<UIButton>().onClick.Add(new EventDelegate(n, "StartAttemptToReadNews"));
            newsBack.GetComponent<UIButton>().onClick.Add(new EventDelegate(n, "ClearNews"));
            Toggler(n.menuExclamation);
            n.newsExclamation = Go(panels[13], "Sprite_Exclamation").Off();

            TutorialManager tm = Go("TutorialManager").GetComponent<TutorialManager>();
            tm.tutorialHandAtFinish = Go(panels[9], "TutorialHand").Off();
            Label(tm.tutorialHandAtFinish, "Sprite_Hand/Label_Hand");
            tm.tutorialSign = Go(panels[12], "TutorialSign").Off();
        }
    }
}
