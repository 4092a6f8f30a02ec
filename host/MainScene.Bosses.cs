// Scene 1: the three boss prefabs (destroyer, submarine, aircraft carrier): each sweeps across the
// screen with guns that fire at the coast, once a pass at level 1. With its guns gone the destroyer
// dies at the end of its next pass. The submarine's missile launchers stand with its guns; with them
// gone it opens its doors in the middle of the next pass, launches escort submarines and dies at the
// end of that pass. The carrier then brings up its hangars, which launch planes at the coast, opens
// its doors to its bridge and launches escorts; with the bridge gone it dies at the end of the pass.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        static GameObject BossPrefab(string name, string type, int guns, int launchers, int doors, float speed, float z, GameObject escort, bool withHangars = false)
        {
            GameObject bullet = EnemyShot(name + "Bullet", "BossBullet", 4, 0.1f);
            GameObject missile = launchers > 0 ? EnemyShot(name + "Missile", "Missile", 3, 0.2f) : null;
            GameObject plane = withHangars ? EnemyShot(name + "Plane", "Airplane", 4, 0.1f) : null;
            if (withHangars) Go(plane, "Mesh").Add<RenderQueue>().queue = 27;
            return Prefab(name, go =>
            {
                go.Add<MeshRenderer>().sharedMaterial = new Material { name = name };
                Boss b = go.Add<Boss>();
                b.type = type;
                b.startingPos = new Vector3(-14, 2, z);
                b.initialSpeed = speed;
                b.speedToSpawnFactor = 2;
                b.levelSpeedStep = 0.1f;
                b.levelSpeedLimit = 4;
                b.partsHealthLeveling = 1;
                b.projectileSpeedLeveling = 0.5f;
                b.spawn = escort;
                b.boatSpawner = Go(go, "BoatSpawner").transform;
                b.explosionSize = new Vector2(4, 2);
                b.deadState = withHangars ? 4 : doors > 0 ? 3 : 2;
                b.guns = new GameObject[guns + launchers];
                for (int i = 0; i < b.guns.Length; i++)
                {
                    bool launcher = i >= guns;
                    b.guns[i] = BossPart(go, launcher ? "MissileLauncher_" + (i - guns + 1) : "Gun_" + (i + 1), (i - (b.guns.Length - 1) / 2f) * 2.5f, 0, launcher ? missile : bullet);
                    BossParts gun = b.guns[i].GetComponent<BossParts>();
                    gun.shooting = true;
                    if (launcher) gun.myProjectileType = "Missile";
                    // The first pass goes the boss's way, left to right; from level 2 a gun fires
                    // twice a pass.
                    gun.hDirection = 1;
                    gun.shootOnce = true;
                }
                b.hangars = new GameObject[withHangars ? 2 : 0];
                for (int i = 0; i < b.hangars.Length; i++)
                {
                    b.hangars[i] = BossPart(go, "Hangar_" + (i + 1), i * 4 - 2, 0, plane).Off();
                    b.hangars[i].GetComponent<BossParts>().myProjectileType = "Airplane";
                    // Its cover keeps it from being hit until it launches its first plane.
                    b.hangars[i].GetComponent<BossParts>().myShield = Go(b.hangars[i], "Cover");
                }
                b.doors = new GameObject[doors];
                for (int i = 0; i < doors; i++)
                {
                    Animation open = Go(go, "Door_" + (i + 1)).Add<Animation>();
                    open.states.Add(new AnimationState { name = "Open" });
                    b.doors[i] = open.gameObject;
                }
                // The open doors show its bridge, the part that sinks it.
                b.additionalObjects = withHangars ? new[] { BossPart(go, "Bridge", 0, 1, null).Off() } : new GameObject[0];
                b.essentials_1 = b.additionalObjects;
                b.essentials_2 = b.deactivatesAt4 = b.activatesAt4 = b.fireParticles = new GameObject[0];
                return go;
            });
        }

        // A part that the player's shots hit, with the weapon it fires.
        static GameObject BossPart(GameObject boss, string name, float x, int essentialsGroup, GameObject weapon)
        {
            GameObject part = Go(boss, name).At(x, 0, 0).Layer(17);
            BoxCollider c = part.Add<BoxCollider>();
            c.isTrigger = true;
            c.size = new Vector3(2.4f, 3, 2.4f);
            part.Add<EnemyCollider>().uberparent = boss;
            BossParts p = part.Add<BossParts>();
            p.parentBoss = boss;
            p.myNormalMeshes = new GameObject[0];
            p.myDamagedMeshes = new GameObject[0];
            p.myDestroyedMeshes = new GameObject[0];
            p.health = 1;
            p.essentialsGroup = essentialsGroup;
            p.weapon = weapon;
            p.bulletOrigin = Go(part, "BulletOrigin");
            return part;
        }

        static void Bosses(EnemySpawner sp)
        {
            sp.bosses = new[]
            {
                BossPrefab("Boss_Destroyer", "Destroyer", 2, 0, 0, 1.5f, 6, sp.allEnemyTypes[0]),
                BossPrefab("Boss_Submarine", "Submarine", 3, 2, 2, 1.2f, 5, sp.allEnemyTypes[4]),
                BossPrefab("Boss_AircraftCarrier", "AircraftCarrier", 4, 0, 2, 1, 5, sp.allEnemyTypes[1], true),
            };

            // The boss menu: a button for each boss, and the way back.
            GameObject menu = panels[15];
            for (int i = 0; i < 3; i++)
            {
                GameObject b = gc.bossButtons[i];
                b.Tappable();
                b.Add<GUI_BossButton>().myBossNo = i + 1;
                MenuButton(b, 6);
                Toggles(b, panels[15], panels[1], panels[6], panels[12], gc.coinsPanel);
                Label(b, "Label", new[] { "CONTINENTAL DESTROYER", "NUCLEAR SUBMARINE", "AIRCRAFT CARRIER" }[i]);
            }
            // A locked boss's stand-in tells how many missions are left to unlock it.
            MissionManager mm = missionManagerObj.GetComponent<MissionManager>();
            Button(gc.bossQuasiButtons[1], mm, "ShowBoss2InfoMessage");
            Button(gc.bossQuasiButtons[2], mm, "ShowBoss3InfoMessage");
            GameObject back = Go(menu, "Btn_Back");
            BackButton(back).myBackWas = 1;
            back.Add<GUI_AndroidBack>();
            Toggles(back, panels[2], panels[0], panels[18], panels[17], gc.coinsPanel);
            Button(Go(panels[18], "Btn_NewBossFight"), gc, "GoToBossMenu");
            Label(panels[18], "Btn_NewBossFight/Label", "BOSS FIGHT");
            Asking(Go(panels[16], "Btn_Home"), "QuitPlay", "Back To The Main Menu?", panels[16], panels[18], panels[2], null, null);

            // The duel: the 2P button, which also hides the missions and the background as the
            // play button does, and on the result panel a rematch button for each player and the
            // way home.
            GameObject duel = Go(panels[18], "Logo/Btn_2P_Game");
            Button(duel, gc, "StartTwoPlayerGame");
            Toggles(duel, panels[0], panels[1]);
            Label(panels[18], "Logo/Btn_2P_Game/Label", "2 PLAYERS");
            // While the duel is locked the 2P button shows its info: a buy button for the duel's
            // package, and a close button (the back key too) back to the main menu.
            GameObject buyDuel = Go(panels[3], "Btn_BuyDuel");
            buyDuel.Tappable();
            GUI_IncreaseCoins buy = buyDuel.Add<GUI_IncreaseCoins>();
            buy.buyingInApp = true;
            buy.packageIndex = 6;
            Label(buyDuel, "Label", "BUY");
            GameObject closeInfo = Go(panels[3], "Btn_CloseDuelInfo");
            Button(closeInfo, gc, "HideDuelInfoDisplay");
            closeInfo.Add<GUI_AndroidBack>();
            Toggles(closeInfo, panels[0], panels[1]);
            Label(closeInfo, "Label", "CLOSE");
            foreach (int player in new[] { 1, 2 })
            {
                GameObject r = Go(panels[19], "Btn_Rematch_P" + player);
                Label(r, "Label");
                r.Add<GUI_Rematch>().player = player;
                Button(r, null, null);
            }
            // Home from the duel: the run ends and, a frame on, the single-player layout returns.
            GameObject quit2P = Go(panels[19], "Btn_Quit");
            MenuButton(quit2P, 1);
            quit2P.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "QuitPlay"));
            quit2P.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "Quit2PGameCoroutine"));
            Toggles(quit2P, panels[19], panels[2], panels[18], panels[1]);
            Label(quit2P, "Label", "QUIT");
            // The duel's pause, on the line between the players while a round is on; its panel says
            // PAUSED.
            GameObject duelPause = Go(gc.playerSeparator, "Btn_DuelPause");
            MenuButton(duelPause, 20);
            duelPause.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "PauseGame"));
            Toggles(duelPause, panels[20], panels[0]);
            // The duel's pause, or the one after a foul: play on.
            GameObject resume = Go(panels[20], "Btn_Resume");
            MenuButton(resume, 6);
            resume.GetComponent<UIButton>().onClick.Add(new EventDelegate(gc, "ResumeGame"));
            resume.GetComponent<UIButton>().onClick.Add(new EventDelegate(panels[12].GetComponent<GUI_PnlColliders>(), "EnableColliders"));
            Toggles(resume, panels[20], panels[0]);
            resume.Add<GUI_AndroidBack>();
            Label(resume, "Label", "RESUME");
        }
    }
}
