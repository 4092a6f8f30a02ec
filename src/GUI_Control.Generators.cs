public partial class GUI_Control : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Coroutine body that fills in the level and reward labels on the three boss level-info
    /// objects, then waits one frame and widens each reward background to fit its label.
    /// </summary>
    internal sealed class SetBossLevelIconsGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public SetBossLevelIconsGenerator(GUI_Control self_) => gui = self_;
        /// <summary>
        /// Each call builds a fresh Enumerator from the stored GUI_Control, so every enumeration
        /// starts again from its first step.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.SetBossLevelIconsGenerator.Enumerator(gui);

        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Reused for all three bosses in turn; it only holds the level read for the boss being
            /// processed.
            /// </summary>
            internal int levelTemp;
            internal int reward;
            internal int labelWidth1;
            internal int labelWidth2;
            internal int labelWidth3;
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            /// <summary>
            /// _state selects where to resume: 1 means finished, 2 is the point after the single
            /// frame wait, and any other value runs the label setup from the start.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // A missing key reads as level 1, which takes the else branch below.
                        levelTemp = SecuredPlayerPrefs.GetInt("boss1level", 1);
                        reward = 0;
                        // From level 2 up the reward is computed locally; at level 1 it comes from
                        // MissionManager.BossMissionReward instead.
                        if (levelTemp > 1)
                        {
                            gui.levelInfoBoss_1.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_1.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            // The increment is added once per level above 2, and that extra is
                            // clamped to 0..2000000. With a base of 100 and an increment of 50:
                            // level 2 gives 100 + 0 = 100, and level 4 gives 100 + clamp(100) =
                            // 200.
                            reward = (gui.missionManager.boss_1_levelReward + UnityEngine.Mathf.Clamp((gui.missionManager.boss_1_levelIncrement * (levelTemp - 2)), 0, 2000000));
                            ((UILabel)gui.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.PretifyNumber(reward));
                        }
                        else
                        {
                            // Both branches activate the object. Only the reward text differs, and
                            // this one is not passed through PretifyNumber.
                            gui.levelInfoBoss_1.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_1.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            ((UILabel)gui.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.missionManager.BossMissionReward(1));
                        }
                        // Boss 2 and boss 3 repeat the boss 1 steps with their own keys, objects
                        // and MissionManager fields.
                        levelTemp = SecuredPlayerPrefs.GetInt("boss2level", 1);
                        if (levelTemp > 1)
                        {
                            gui.levelInfoBoss_2.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_2.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            reward = (gui.missionManager.boss_2_levelReward + UnityEngine.Mathf.Clamp((gui.missionManager.boss_2_levelIncrement * (levelTemp - 2)), 0, 2000000));
                            ((UILabel)gui.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.PretifyNumber(reward));
                        }
                        else
                        {
                            gui.levelInfoBoss_2.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_2.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            ((UILabel)gui.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.missionManager.BossMissionReward(2));
                        }
                        levelTemp = SecuredPlayerPrefs.GetInt("boss3level", 1);
                        if (levelTemp > 1)
                        {
                            gui.levelInfoBoss_3.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_3.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            reward = (gui.missionManager.boss_3_levelReward + UnityEngine.Mathf.Clamp((gui.missionManager.boss_3_levelIncrement * (levelTemp - 2)), 0, 2000000));
                            ((UILabel)gui.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.PretifyNumber(reward));
                        }
                        else
                        {
                            gui.levelInfoBoss_3.SetActive(true);
                            ((UILabel)gui.levelInfoBoss_3.transform.Find("BkgndLevel/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("Level ", levelTemp);
                            ((UILabel)gui.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", gui.missionManager.BossMissionReward(3));
                        }
                        // Ends this frame with resume state 2. The widths below are read only on
                        // the next frame, after all three texts were set.
                        return YieldDefault(2);
                }
                // Each background becomes the label width plus 53 (30 + 23). For example, a label
                // 120 wide gives a background 173 wide.
                labelWidth1 = ((UIWidget)gui.levelInfoBoss_1.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
                ((UIWidget)gui.levelInfoBoss_1.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = (((labelWidth1 + 30) + 23));
                labelWidth2 = ((UIWidget)gui.levelInfoBoss_2.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
                ((UIWidget)gui.levelInfoBoss_2.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = (((labelWidth2 + 30) + 23));
                labelWidth3 = ((UIWidget)gui.levelInfoBoss_3.transform.Find("BkgndReward/Label").gameObject.GetComponent(typeof(UIWidget))).width;
                ((UIWidget)gui.levelInfoBoss_3.transform.Find("BkgndReward").gameObject.GetComponent(typeof(UIWidget))).width = (((labelWidth3 + 30) + 23));
                // Sets state 1 so that any later MoveNext returns false at once.
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Coroutine that waits one frame and then calls QuitTwoPlayerGame.
    /// </summary>
    [System.Serializable]
    internal sealed class Quit2PGameCoroutineGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public Quit2PGameCoroutineGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.Quit2PGameCoroutineGenerator.Enumerator(gui);

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // The first step only yields a null value, which a Unity coroutine treats
                        // as waiting a single frame.
                        return YieldDefault(2);
                }
                gui.QuitTwoPlayerGame();
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that waits waitFor seconds and then queues message through ScheduleShortMessage.
    /// </summary>
    [System.Serializable]
    internal sealed class ShowDelayedMessageGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal string message;
        internal float waitFor;
        internal GUI_Control gui;
        public ShowDelayedMessageGenerator(string message, float waitFor, GUI_Control self_)
        {
            this.message = message;
            this.waitFor = waitFor;
            gui = self_;
        }

        /// <summary>
        /// The message and delay are copied into each new Enumerator, so changing this generator's
        /// fields later does not affect enumerations already started.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() => new GUI_Control.ShowDelayedMessageGenerator.Enumerator(message, waitFor, gui);

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal string message;
            internal float waitFor;
            internal GUI_Control gui;
            public Enumerator(string message, float waitFor, GUI_Control self_)
            {
                this.message = message;
                this.waitFor = waitFor;
                gui = self_;
            }
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // WaitForSeconds counts in scaled game time. A waitFor of 0 still costs
                        // one yield before the message is scheduled.
                        return Yield(2, new UnityEngine.WaitForSeconds(waitFor));
                }
                gui.ScheduleShortMessage(message);
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Coroutine that runs the continue countdown: it sets the price, drains a progress fill and
    /// the music volume over continueTimeout, and finishes the game if the countdown is not broken
    /// off.
    /// </summary>
    [System.Serializable]
    internal sealed class CountDownOfContinueGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public CountDownOfContinueGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.CountDownOfContinueGenerator.Enumerator(gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// These fields persist across frames, because each frame re-enters MoveNext through
            /// case 2 and skips the setup.
            /// </summary>
            internal UISprite progressSprite;
            internal float timeLeft;
            internal int missingKits;
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // The price grows by 2 per continue already used: 0 continues cost 1, 1
                        // costs 3, and 2 cost 5.
                        gui.continuePrice = ((1 + (2 * gui.numberOfContinues)));
                        gui.continuePriceLabel.text = gui.continuePrice.ToString();
                        progressSprite = ((UISprite)gui.continueProgress.GetComponent(typeof(UISprite)));
                        // timeLeft starts at the full timeout, so the fill starts at 1.
                        timeLeft = gui.gameplay.continueTimeout;
                        // Clears any break left over from an earlier countdown. Other code sets
                        // continueBreak to stop this loop without finishing the game.
                        gui.continueBreak = false;
                        progressSprite.fillAmount = 1;
                        // Difference between the price and the kits held. It is zero or negative
                        // when the player already has enough.
                        missingKits = (gui.continuePrice - GUI_Control.repairKits);
                        // Passes the shortfall by SendMessage to a scene object looked up by name
                        // each time the countdown starts.
                        UnityEngine.GameObject.Find("AdColonyManager").SendMessage("CheckIfV4vCAvailableForContinueCountdown", missingKits);
                        // whiles counts the wait loops currently running. Each increment here is
                        // matched by the decrement after the loop ends.
                        GUI_Control.whiles++;
                        break;
                }
                // The loop ends only when timeLeft is exactly 0 or continueBreak is set. A
                // continueTimeout of 0 skips the loop, so the division below never runs with a
                // zero timeout.
                if (timeLeft != 0 && !gui.continueBreak)
                {
                    // Real time keeps the countdown running while the game time scale is changed.
                    // A continueCntDwnPauser of 0 holds the countdown still, and 1 runs it at full
                    // speed.
                    timeLeft -= (RealTime.deltaTime * gui.continueCntDwnPauser);
                    // The clamp makes a step that would go past zero land exactly on 0, which is
                    // what lets the loop condition above end.
                    timeLeft = UnityEngine.Mathf.Clamp(timeLeft, 0, gui.gameplay.continueTimeout);
                    // Fill and volume both follow the remaining fraction. With a 10 s timeout and
                    // 4 s left, both are 0.4.
                    progressSprite.fillAmount = (timeLeft / gui.gameplay.continueTimeout);
                    if (MusicManager.isOn)
                        ((UnityEngine.AudioSource)gui.musicManager.GetComponent(typeof(UnityEngine.AudioSource))).volume = (timeLeft / gui.gameplay.continueTimeout);
                    // Resume state 2 jumps back to the loop test on the next frame without
                    // repeating the setup.
                    return YieldDefault(2);
                }
                GUI_Control.whiles--;
                // A countdown that was broken off skips these steps, leaving the caller to handle
                // the continue.
                if (!gui.continueBreak)
                {
                    gui.GoToFinishMenu();
                    gui.FinishGame();
                    gui.RemoveCountdownMenu();
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine for the weapon-switch tutorial: after one second it waits for three enemies, then
    /// slows the ships and shows a SWIPE hand over the player cannon.
    /// </summary>
    [System.Serializable]
    internal sealed class StartTutorialHandGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal GUI_Control gui;
        public StartTutorialHandGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() => new GUI_Control.StartTutorialHandGenerator.Enumerator(gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // Entering from the one-second wait starts the enemy wait loop. Resuming
                        // at state 3 continues it without counting it again.
                        GUI_Control.whiles++;
                        break;
                    case 3:
                        break;
                    default:
                        return Yield(2, new UnityEngine.WaitForSeconds(1));
                }
                // Gameplay.stopWhiles ends the wait early, and then none of the tutorial setup
                // below runs.
                if (gui.gameplay.enemiesSpawnedSoFar < 3 && !Gameplay.stopWhiles)
                    return YieldDefault(3);
                GUI_Control.whiles--;
                if (!Gameplay.stopWhiles)
                {
                    // A pauser of 0.01 leaves the ships moving at a small fraction of their speed
                    // while the hint is shown.
                    Gameplay.globalShipPauser = 0.01f;
                    gui.cannon.tutorialActive = true;
                    ((UILabel)gui.tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent(typeof(UILabel))).text = "SWIPE";
                    gui.tutorialHand.SetActive(true);
                    // NGuiFromWorldPosition places the hand over the cannon, and the info text
                    // over the world origin.
                    gui.tutorialHand.transform.position = gui.NGuiFromWorldPosition(gui.playerCannonObj.transform.position);
                    ((UILabel)gui.tutorialInfo.transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("SWITCH WEAPON", "\n")), "TO LASER");
                    gui.tutorialInfo.transform.position = gui.NGuiFromWorldPosition(UnityEngine.Vector3.zero);
                    gui.tutorialInfo.SetActive(true);
                    // Resets both flags that SetTutorialStatus reads, so the next weapon selection
                    // starts the six-second wait again.
                    gui.tutHalfDone = false;
                    gui.tutHandWaiting = false;
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that disables colliders on the current panel and panel 24, sets popup names on
    /// panels 9 and 24, and then waits to open the shop info dialog.
    /// </summary>
    [System.Serializable]
    internal sealed class PrepareShopInfoGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public PrepareShopInfoGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.PrepareShopInfoGenerator.Enumerator(gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    // Setup runs once; resume state 2 goes straight to the polling test below.
                    default:
                        ((GUI_PnlColliders)gui.menuPanels[GUI_Control.menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                        ((GUI_PnlColliders)gui.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                        ((GUI_PnlColliders)gui.menuPanels[9].GetComponent(typeof(GUI_PnlColliders))).doShowPopup = "secondary";
                        ((GUI_PnlColliders)gui.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).doShowPopup = "ShopInfo";
                        break;
                }
                // Polls each frame until both adFinishedForShopInfo and shopInfoAvailable are
                // true. This wait is not counted in whiles and does not check stopWhiles.
                if (!gui.adFinishedForShopInfo || !gui.shopInfoAvailable)
                    return YieldDefault(2);
                // The dialog starts only from menu 9 with no short message showing or queued.
                // Otherwise the coroutine ends without showing it.
                if (GUI_Control.menuState == 9 && !gui.shortMessageDisplayed && (gui.shortMessages.Count == 0))
                    gui.StartCoroutine_Auto(gui.ShowShopInfo());
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that waits a frame, checks again that menu 9 is free of short messages, and opens
    /// panel 10 as a yes/no dialog offering the shop.
    /// </summary>
    [System.Serializable]
    internal sealed class ShowShopInfoGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public ShowShopInfoGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.ShowShopInfoGenerator.Enumerator(gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // The frame wait means the conditions are tested again after any changes
                        // made on the frame when this was started.
                        return YieldDefault(2);
                }
                // The same three conditions that PrepareShopInfo tested; if any of them changed
                // during the frame, nothing is shown.
                if (GUI_Control.menuState == 9 && !gui.shortMessageDisplayed && gui.shortMessages.Count == 0)
                {
                    ((GUI_PnlColliders)gui.menuPanels[GUI_Control.menuState].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                    ((GUI_PnlColliders)gui.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                    // Panel 10 is activated and its tween played, but its own colliders are
                    // disabled first.
                    gui.menuPanels[10].SetActive(true);
                    ((GUI_PnlColliders)gui.menuPanels[10].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                    ((UIPlayTween)gui.menuPanels[10].GetComponent(typeof(UIPlayTween))).Play(true);
                    ((UILabel)gui.rusrElements[0].GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("You can get coins and repair-kits for", "\n")), "FREE!")), "\n")), "Take a look?");
                    ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).command = "GoToShopArbitrary";
                    ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = gui.menuPanels[GUI_Control.menuState];
                    ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = gui.menuPanels[4];
                    // Activates rusrElements[3] as part of the dialog setup.
                    gui.rusrElements[3].SetActive(true);
                    if (GUI_Control.menuState == 9)
                    {
                        ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = gui.menuPanels[1];
                        ((GUI_PnlColliders)gui.menuPanels[24].GetComponent(typeof(GUI_PnlColliders))).DisableColliders();
                    }
                    else if (GUI_Control.menuState == 5)
                        ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = null;
                    ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = null;
                    ((GUI_RUSR_Yes)gui.rusrElements[1].GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = null;
                    // previousMenuState must be saved before menuState becomes 10, so the back
                    // button and WaitForCoins can return to the menu the dialog came from.
                    GUI_Control.previousMenuState = GUI_Control.menuState;
                    GUI_Control.menuState = 10;
                    ((GUI_BackBtn)gui.rusrElements[2].GetComponent(typeof(GUI_BackBtn))).MyBackWas();
                    // Records the current playthrough number as the last time the shop was shown.
                    gui.missionManager.shopShownLastTime = Gameplay.localPlaythroughNo;
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine for the tap-to-shoot tutorial, run in stages: wait for enemies, give 2.5 s of
    /// play, point at an enemy, then judge whether the player hit the next enemy.
    /// </summary>
    [System.Serializable]
    internal sealed class StartGeneralTutorialGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal GUI_Control gui;
        public StartGeneralTutorialGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator() => new GUI_Control.StartGeneralTutorialGenerator.Enumerator(gui);

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal UnityEngine.GameObject enemy;
            internal float elapsed;
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        // Player control is turned off once the one-second wait ends, and turned
                        // back on when the TAP hint appears.
                        Gameplay.canControl = false;
                        GUI_Control.whiles++;
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        break;
                    default:
                        return Yield(2, new UnityEngine.WaitForSeconds(1));
                }

                // Resume states 3 to 6 fall through the same code. Each `_state <= n` test skips
                // the stages already finished, so resuming at 5 goes straight to the third block.
                if (_state <= 3)
                {
                    // Same three-enemy wait as in StartTutorialHand, with stopWhiles as an early
                    // exit.
                    if (gui.gameplay.enemiesSpawnedSoFar < 3 && !Gameplay.stopWhiles)
                        return YieldDefault(3);
                    GUI_Control.whiles--;
                    // The enemy is picked once here and kept across frames. A stop request or no
                    // active enemy ends the tutorial without setting it complete.
                    enemy = gui.GetActiveEnemy();
                    if (Gameplay.stopWhiles || enemy == null)
                    {
                        YieldDefault(1);
                        return false;
                    }
                    // elapsed is reset before the 2.5 s stage and counted in scaled
                    // Time.deltaTime.
                    elapsed = 0;
                    GUI_Control.whiles++;
                }

                if (_state <= 4)
                {
                    // For example, at 60 frames per second this stage lasts about 150 frames,
                    // unless stopWhiles ends it early.
                    if (!(elapsed >= 2.5f) && !Gameplay.stopWhiles)
                    {
                        elapsed += UnityEngine.Time.deltaTime;
                        return YieldDefault(4);
                    }
                    GUI_Control.whiles--;
                    if (Gameplay.stopWhiles || enemy == null)
                    {
                        YieldDefault(1);
                        return false;
                    }
                    // Slows the ships and points a TAP hand at the chosen enemy, with the text
                    // placed 4 units along z from the cannon.
                    Gameplay.globalShipPauser = 0.01f;
                    ((UILabel)gui.tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent(typeof(UILabel))).text = "TAP";
                    gui.tutorialHand.SetActive(true);
                    gui.tutorialHand.transform.position = gui.NGuiFromWorldPosition(enemy.transform.position);
                    ((UILabel)gui.tutorialInfo.transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("TAP TO SHOOT", "\n")), "THE ENEMY");
                    gui.tutorialInfo.transform.position = gui.NGuiFromWorldPosition((gui.playerCannonObj.transform.position + new UnityEngine.Vector3(0, 0, 4)));
                    gui.tutorialInfo.SetActive(true);
                    // Control returns only after the hand is shown, so the first shot is aimed at
                    // the highlighted enemy.
                    Gameplay.canControl = true;
                    GUI_Control.whiles++;
                }

                if (_state <= 5)
                {
                    // Waits until the highlighted enemy is no longer active, however it was
                    // removed.
                    if (enemy.activeSelf && !Gameplay.stopWhiles)
                        return YieldDefault(5);
                    GUI_Control.whiles--;
                    if (Gameplay.stopWhiles)
                    {
                        YieldDefault(1);
                        return false;
                    }
                    // After the first target is gone, the hint is hidden and a message points the
                    // player at moving enemies.
                    gui.HideTutorialHand();
                    gui.ScheduleShortMessage(Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("Great!", "\n")), "Static targets are easy.")), "\n")), "Try shooting the moving enemies."));
                    // A second enemy is picked. If none is active, the tutorial is marked complete
                    // straight away and also saved in SecuredPlayerPrefs.
                    enemy = gui.GetActiveEnemy();
                    if (enemy == null)
                    {
                        gui.generalTutorialComplete = true;
                        SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
                        YieldDefault(1);
                        return false;
                    }
                    GUI_Control.whiles++;
                }

                // The final stage waits for the second enemy to become inactive in the same way.
                if (enemy.activeSelf && !Gameplay.stopWhiles)
                    return YieldDefault(6);
                GUI_Control.whiles--;
                // Enemy.playerDidHit tells whether the player destroyed it. Only then is the
                // congratulation shown.
                if (!Gameplay.stopWhiles && ((Enemy)enemy.GetComponent(typeof(Enemy))).playerDidHit)
                {
                    gui.generalTutorialComplete = true;
                    SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
                    gui.ScheduleShortMessage(Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("Great! You got it!", "\n")), "Tutorial will last for 2 playthrougs."));
                }
                else if (!Gameplay.stopWhiles)
                {
                    // A miss still marks the tutorial complete and saves it, without showing the
                    // message.
                    gui.generalTutorialComplete = true;
                    SecuredPlayerPrefs.SetBool("generalTutorialComplete", true);
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that reacts to tutorial status strings: "selectedWpn" starts a timed wait for the
    /// player to switch back, and "toCannon" completes the hand tutorial after that wait.
    /// </summary>
    [System.Serializable]
    internal sealed class SetTutorialStatusGenerator : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// Compared with plain string equality, so any other value, or a null, ends the coroutine
        /// on its first step.
        /// </summary>
        internal string status;
        internal GUI_Control gui;
        public SetTutorialStatusGenerator(string status, GUI_Control self_)
        {
            this.status = status;
            gui = self_;
        }

        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.SetTutorialStatusGenerator.Enumerator(status, gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal float elapsed;
            internal string status;
            internal GUI_Control gui;
            public Enumerator(string status, GUI_Control self_)
            {
                this.status = status;
                gui = self_;
            }
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        // Every status other than "selectedWpn" finishes on the first MoveNext
                        // without yielding.
                        if (!(status == "selectedWpn"))
                        {
                            // "toCannon" only counts after the six-second wait has set
                            // tutHalfDone. Before that it does nothing.
                            if (gui.tutHalfDone && status == "toCannon")
                            {
                                gui.CompleteTutorialHand();
                                gui.tutHandWaiting = false;
                            }
                            YieldDefault(1);
                            return false;
                        }
                        elapsed = 0;
                        // tutHandWaiting is the flag that lets other code stop the wait below
                        // early, by clearing it.
                        gui.tutHandWaiting = true;
                        GUI_Control.whiles++;
                        break;
                }
                // Waits up to 6 s of scaled time. The wait ends early when stopWhiles is set, when
                // the hand tutorial is complete, or when tutHandWaiting is cleared.
                if (!(elapsed >= 6) && (!Gameplay.stopWhiles && (!gui.tutorialHandComplete && gui.tutHandWaiting)))
                {
                    elapsed += UnityEngine.Time.deltaTime;
                    return YieldDefault(2);
                }
                GUI_Control.whiles--;
                // The same three conditions are tested again, so the hint only changes when the
                // full 6 s passed with the player still waiting.
                if (!Gameplay.stopWhiles && !gui.tutorialHandComplete && gui.tutHandWaiting)
                {
                    ((UILabel)gui.tutorialHand.transform.Find("Sprite_Hand/Label_Hand").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("TAP &", "\n")), "HOLD");
                    ((UILabel)gui.tutorialInfo.transform.Find("Label").gameObject.GetComponent(typeof(UILabel))).text = Boo.Lang.Runtime.RuntimeServices.op_Addition((Boo.Lang.Runtime.RuntimeServices.op_Addition("SWITCH BACK", "\n")), "TO CANNON");
                    gui.ShowTutorialHand();
                    // Setting tutHalfDone is what allows a later "toCannon" status to call
                    // CompleteTutorialHand.
                    gui.tutHalfDone = true;
                }
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that waits for the menu to return to where it was, checks the balance, and after a
    /// short pause completes the pending purchase recorded in the GUI_Control fields.
    /// </summary>
    [System.Serializable]
    internal sealed class WaitForCoinsGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public WaitForCoinsGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.WaitForCoinsGenerator.Enumerator(gui);
        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Captured once at the start, so later changes to previousMenuState do not change
            /// which menu is awaited.
            /// </summary>
            internal int awaitedMenuState;
            internal int balance;
            internal float elapsed;
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                    case 3:
                        break;
                    default:
                        awaitedMenuState = GUI_Control.previousMenuState;
                        GUI_Control.whiles++;
                        break;
                }

                // Resume state 3 belongs to the pause stage and skips the menu and balance checks.
                if (_state != 3)
                {
                    // Waits each frame with no limit until menuState equals the saved menu.
                    if (GUI_Control.menuState != awaitedMenuState)
                        return YieldDefault(2);
                    GUI_Control.whiles--;
                    ((GUI_BackBtn)gui.menuPanels[4].transform.Find("Container_MainShop/Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn))).DontTweenBackground();
                    // A "Continue" purchase is paid in repair kits; every other purchase is paid
                    // in coins.
                    balance = ((!(gui.buying == "Continue")) ? GUI_Control.coins : GUI_Control.repairKits);
                    // Not enough funds resumes the continue countdown and ends the purchase. For
                    // example, an askingPrice of 5 with a balance of 3 stops here.
                    if (balance < gui.askingPrice)
                    {
                        gui.UnpauseCountdown();
                        YieldDefault(1);
                        return false;
                    }
                    elapsed = 0;
                    GUI_Control.whiles++;
                }

                // A 0.3 s pause in real time, so it still passes when the game time scale is
                // changed.
                if (elapsed < 0.3f)
                {
                    elapsed += RealTime.deltaTime;
                    return YieldDefault(3);
                }
                GUI_Control.whiles--;
                // The purchase runs only in matching menus: menu 8 for a continue, and menus 14, 9
                // or 5 for weapon, refill or upgrade. Any other combination ends without buying.
                if (GUI_Control.menuState == 8 && gui.buying == "Continue")
                    gui.CheckForContinueGame();
                else if (GUI_Control.menuState == 14 || GUI_Control.menuState == 9 || GUI_Control.menuState == 5)
                    if (gui.buying == "Weapon")
                        gui.BuyingWeapon(gui.buyingWeapon, gui.askingPrice);
                    else if (gui.buying == "Refill")
                        gui.BuyingWpnRefill(gui.buyingWeapon, gui.askingPrice);
                    else if (gui.buying == "Upgrade")
                        gui.BuyingWpnUpgrade(gui.buyingWeapon, gui.askingPrice);
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Coroutine that plays the rank-change panel: it dims the music, shows the old rank, swaps in
    /// the rank matching progressDifficulty with a fanfare, then closes the panel.
    /// </summary>
    [System.Serializable]
    internal sealed class RankSwitchGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal GUI_Control gui;
        public RankSwitchGenerator(GUI_Control self_) => gui = self_;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => new GUI_Control.RankSwitchGenerator.Enumerator(gui);

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Widgets are looked up once in setup and kept in fields, because every later frame
            /// resumes past the setup.
            /// </summary>
            internal UnityEngine.GameObject rankSwitchPanel;
            internal UITexture rankImage;
            internal UIWidget rankGlowImage;
            internal UILabel rankLabel;
            internal UIPlayTween rankParentTweener;
            internal float dimAlpha;
            internal float timer;
            internal UnityEngine.Color dimColor;
            internal float fullAlpha;
            internal UnityEngine.Color fullColor;
            internal GUI_Control gui;
            public Enumerator(GUI_Control self_) => gui = self_;
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                    case 3:
                    case 4:
                        break;
                    default:
                        // The music drops to half volume here and goes back to full at the end.
                        rankSwitchPanel = gui.menuPanels[21];
                        ((MusicManager)gui.musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(0.5f);
                        ((UIPlayTween)rankSwitchPanel.GetComponent(typeof(UIPlayTween))).Play(true);
                        rankImage = ((UITexture)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank").gameObject.GetComponent(typeof(UITexture)));
                        rankGlowImage = ((UIWidget)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Bkgnd_Rank/Bkgnd_RankGlow").gameObject.GetComponent(typeof(UIWidget)));
                        rankLabel = ((UILabel)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline/Label_Rank").gameObject.GetComponent(typeof(UILabel)));
                        rankParentTweener = ((UIPlayTween)rankSwitchPanel.transform.Find("Bkgnd_RankHeadline").gameObject.GetComponent(typeof(UIPlayTween)));
                        // The glow starts at alpha 0.2 and rises to 1 when the new rank is shown.
                        // Only the alpha channel of its color changes.
                        dimAlpha = 0.2f;
                        dimColor = rankGlowImage.color;
                        dimColor.a = dimAlpha;
                        rankGlowImage.color = dimColor;
                        timer = 0;
                        GUI_Control.whiles++;
                        break;
                }

                // The old rank shows for 1 s of real time, the headline tweens out over 1 s, then
                // the new rank glows for 3 s.
                if (_state <= 2)
                {
                    if (timer < 1.0f)
                    {
                        timer += RealTime.deltaTime;
                        return YieldDefault(2);
                    }
                    GUI_Control.whiles--;
                    // tweenGroup picks which tweens Play runs: group 1 here, group 2 when the new
                    // rank appears.
                    rankParentTweener.tweenGroup = 1;
                    rankParentTweener.Play(true);
                    SoundManager.PlaySFX(SoundManager.Load("mss_popup_close_31"), 1, 1);
                    timer = 0;
                    GUI_Control.whiles++;
                }

                if (_state <= 3)
                {
                    if (timer < 1.0f)
                    {
                        timer += RealTime.deltaTime;
                        return YieldDefault(3);
                    }
                    GUI_Control.whiles--;
                    // Tests run from highest to lowest, so progressDifficulty 4 or more gives
                    // ELITE with texture 3, and 3 gives VETERAN with texture 2. Values of 1 or
                    // below give ROOKIE.
                    if (gui.gameplay.progressDifficulty > 3)
                    {
                        rankImage.mainTexture = AtlasManager.rankTextures[3];
                        rankLabel.text = "ELITE";
                        // DontRequireReceiver means no error is raised when no component handles
                        // the message. Each rank above ROOKIE also sends the best wave reached at
                        // the rank below it.
                        gui.gameplayObj.SendMessage("ReachedRank", "Elite", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        gui.gameplayObj.SendMessage("MaxVeteranWave", MissionManager.stats[(int)Stat.maximumWaveReachedVeteran], UnityEngine.SendMessageOptions.DontRequireReceiver);
                    }
                    else if (gui.gameplay.progressDifficulty > 2)
                    {
                        rankImage.mainTexture = AtlasManager.rankTextures[2];
                        rankLabel.text = "VETERAN";
                        gui.gameplayObj.SendMessage("ReachedRank", "Veteran", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        gui.gameplayObj.SendMessage("MaxFighterWave", MissionManager.stats[(int)Stat.maximumWaveReachedFighter], UnityEngine.SendMessageOptions.DontRequireReceiver);
                    }
                    else if (gui.gameplay.progressDifficulty > 1)
                    {
                        rankImage.mainTexture = AtlasManager.rankTextures[1];
                        rankLabel.text = "FIGHTER";
                        gui.gameplayObj.SendMessage("ReachedRank", "Fighter", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        gui.gameplayObj.SendMessage("MaxRookieWave", MissionManager.stats[(int)Stat.maximumWaveReachedRookie], UnityEngine.SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        // ROOKIE sends no messages to gameplayObj.
                        rankImage.mainTexture = AtlasManager.rankTextures[0];
                        rankLabel.text = "ROOKIE";
                    }
                    fullAlpha = 1;
                    fullColor = rankGlowImage.color;
                    fullColor.a = fullAlpha;
                    rankGlowImage.color = fullColor;
                    // Group 2 animates the headline back in with the new rank before the 3 s hold.
                    rankParentTweener.tweenGroup = 2;
                    rankParentTweener.Play(true);
                    SoundManager.PlaySFX(SoundManager.Load("Fanfare 10"), 1, 1);
                    timer = 0;
                    GUI_Control.whiles++;
                }

                if (timer < 3.0f)
                {
                    timer += RealTime.deltaTime;
                    return YieldDefault(4);
                }
                GUI_Control.whiles--;
                // Playing the panel tween a second time closes it, and the music returns to full
                // volume.
                ((UIPlayTween)rankSwitchPanel.GetComponent(typeof(UIPlayTween))).Play(true);
                ((MusicManager)gui.musicManager.GetComponent(typeof(MusicManager))).SetMusicVolume(1);
                YieldDefault(1);
                return false;
            }
        }
    }
}
