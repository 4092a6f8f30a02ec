// Scene 1, the game's main scene, built in code: the objects, components and inspector values that
// the scripts look up or read, in their plainest working form. No art: textures are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        /// <summary>
        /// These fields are shared with MainScene.World.cs. They are set during Build and read by
        /// Players, Spawners and Services, so Build's order decides when they are ready.
        /// </summary>
        static Settings settings;
        static GUI_Control gc;
        static GameObject ui;        // UI Root (2D)/NGUI_Camera/Anchor_Central
        /// <summary>
        /// World assigns player and player2 before it calls Players, which loops over both of them.
        /// </summary>
        static GameObject gameplayObj, environment, spawnerObj, player, player2, weaponManagerObj, missionManagerObj;

        public static void Build(Settings s)
        {
            // settings is stored first because World later reads settings.testing.
            settings = s;
            // This maps the news address to the host given in settings, before GUI_News is added
            // below.
            WWW.hostMap["http://game-news.example"] = s.newsHost;
            // Cameras runs first because it sets ui, which Players and World use for their NGUI
            // paths.
            Cameras();
            // gc has to exist before Managers, which writes gc.musicManager and gc.ambienceSource.
            // Run in the other order, those writes would dereference null.
            gc = Go("GUI_Control").Add<GUI_Control>();
            Go("GUI_Control").Add<GUI_News>();
            Managers();
            World();
            Interface();
            // Services runs last and reads panels[8] for the continue-video button.
            Services();
        }

        static void Cameras()
        {
            GameObject cam = Go("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 30, 0);
            // An x rotation of 90 turns the camera's forward axis to point down, so it looks
            // straight down from 30 units above the water.
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            Camera c = cam.Add<Camera>();
            c.orthographicSize = 12;
            CameraShaker shaker = cam.Add<CameraShaker>();
            shaker.startingShakeDistance = 0.3f;
            shaker.decreasePercentage = 0.5f;
            shaker.shakeSpeed = 40;
            shaker.numberOfShakes = 3;

            GameObject root = Go("UI Root (2D)");
            root.Add<UIRoot>().activeHeight = 1136;
            // With activeHeight 1136 and a scale of 2/1136, 1136 UI units span 2 world units. That
            // matches the NGUI camera's orthographic size of 1, which also spans 2 units
            // vertically.
            root.transform.localScale = Vector3.one * (2f / 1136);
            // The UI root sits at x 1000, away from the game world near the origin.
            root.transform.position = new Vector3(1000, 0, 0);
            GameObject nguiCam = Go("UI Root (2D)/NGUI_Camera");
            Camera nc = nguiCam.Add<Camera>();
            nc.orthographicSize = 1;
            nguiCam.Add<UICamera>();
            ui = Go("UI Root (2D)/NGUI_Camera/Anchor_Central");
        }

        static void World()
        {
            gameplayObj = Go("_GamePlay");
            environment = Go("Environment");
            spawnerObj = Go("_GamePlay/Spawner");
            player = Go("Player");
            player2 = Go("Player_2");
            // The turrets start before the gameplay that resets them.
            Players();
            Gameplay g = gameplayObj.Add<Gameplay>();
            g.guiController = Go("GUI_Control");
            g.environment = environment;
            g.spawnerObj = spawnerObj;
            g.playerCannon = player;
            g.playerCannon_2 = player2;
            g.touchScaler = Go("_GamePlay/TouchScaler");
            // Player one's z is 0.3 and player two's is 1. Player two is drawn at 0.65 scale.
            g.playerPosZ = 0.3f;
            g.playerPosZ_2 = 1;
            g.player2Scale = 0.65f;
            g.p2EnvironmentScale = 1;
            g.p2EnvironmentPos = 1;
            g.initialMaxShipsPerWave = 6;
            g.initialminSpawnTime = 1;
            g.initialmaxSpawnTime = 3;
            g.continuePriceFraction = 0.5f;
            g.continueTimeout = 5;
            g.spawning = true;
            // The testing flag comes from the Settings passed to Build.
            g.testing = settings.testing;

            // The water, the coasts and their colliders.
            Go(environment, "Env_Water").Add<MeshRenderer>().sharedMaterial = new Material { name = "water" };
            // The water is given render queue 1000, below the laser planes' 3100.
            Go(environment, "Env_Water").Add<UpdateRenederQueue>().queue = 1000;
            Go(environment, "Env_Water/Water_background").Add<MeshRenderer>();
            foreach (string coast in new[] { "Env_Coast", "Env_Coast_2" })
            {
                GameObject c = Go(environment, coast);
                Go(c, "Env_Coast_Splash").Add<MeshRenderer>();
                Go(c, "Env_Coast_Splash").Add<MaterialMotion>();
                Go(c, "background_coast_dock_L").Off();
                Go(c, "background_coast_dock_R").Off();
                // Env_Coast belongs to player 1 and Env_Coast_2 to player 2. The number sets the
                // collider's z and is passed to Coast.
                int playerNo = coast == "Env_Coast" ? 1 : 2;
                foreach (string col in new[] { "Env_CoastCollider", "Env_DuelCollider" })
                {
                    // From the depth of a submerged submarine up past the deck, a step behind the
                    // coast's edge, where the player's torpedoes start.
                    GameObject cc = Go(c, col).At(0, 0, playerNo == 1 ? -1 : 1);
                    BoxCollider box = cc.Add<BoxCollider>();
                    box.isTrigger = true;
                    // Each collider is 40 wide, 8 tall and 1 deep.
                    box.size = new Vector3(40, 8, 1);
                    Coast k = cc.Add<Coast>();
                    k.mainCam = Go("Main Camera");
                    k.gameplayObj = gameplayObj;
                    k.particleManagerObj = Go("ParticleManager");
                    k.playerNo = playerNo;
                    // Of the four coast colliders, only player one's Env_CoastCollider stays
                    // active. Both duel colliders and player two's coast collider start off.
                    if (col == "Env_DuelCollider" || playerNo == 2) cc.Off();
                }
            }
            Go("BufferZone");
            // Where the carrier's planes strike the coast, and where they fly off to.
            Go(player, "PlaneCoastTarget");
            Go(player, "PlaneRightTarget").At(20, 0, 6);
            // The plane targets are mirrored at x ±20, 6 units along z from the player.
            Go(player, "PlaneLeftTarget").At(-20, 0, 6);

            // The plane that catches touches on the water.
            // The plane spans from the scaler's origin upward, so the scaler's position is its bottom edge.
            GameObject touchPlane = Go("_GamePlay/TouchScaler/Touch_Plane").Layer(11).At(0, 0, 0.5f);
            BoxCollider tp = touchPlane.Add<BoxCollider>();
            // The touch plane's box is 1 by 0.1 by 1, a thin slab.
            tp.size = new Vector3(1, 0.1f, 1);
            TouchControl touch = touchPlane.Add<TouchControl>();
            touch.cannonObj = player;
            touch.cannonP2Obj = player2;
            touch.particleManagerObj = Go("ParticleManager");
            // The lock-on seeker and its two meshes start inactive.
            GameObject seeker = Go("LockOnSeeker").Off();
            Go(seeker, "homming_seeker/seeker01").Add<MeshRenderer>();
            Go(seeker, "homming_seeker/seeker02").Add<MeshRenderer>();
            touch.lockOnSeeker = seeker;
            touch.wpnSelectorLbl = Go(ui, "Container_Gameplay/Pnl_Gameplay/Lbl_WpnSelector");
            Label(ui, "Container_Gameplay/Pnl_Gameplay/Lbl_WpnSelector");
            touch.warningSprite = Go(ui, "Container_Gameplay/Pnl_Gameplay/Sprite_Warning");
            // The warning sprite gets a TweenAlpha, so its alpha can be tweened.
            Sprite(ui, "Container_Gameplay/Pnl_Gameplay/Sprite_Warning").gameObject.Add<TweenAlpha>();

            // Spawners runs last in World, after gameplayObj and spawnerObj are assigned, because
            // it copies both into gc.
            Spawners();
        }

        static void Managers()
        {
            // The weapon manager starts first: the scripts read the values its Start sets.
            weaponManagerObj = Go("WeaponManager");
            weaponManagerObj.Add<WeaponManager>();
            // The MissionManager object gets no component here and is only kept in
            // missionManagerObj.
            missionManagerObj = Go("MissionManager");
            Go("TutorialManager").Add<TutorialManager>();
            Go("MissionReader").Add<MissionReader>();
            Go("Spajz").Add<SpajzSystem>();
            Go("ParticleManager").Add<ParticleManager>();
            GameObject music = Go("MusicManager");
            music.Add<AudioSource>().loop = true;
            MusicManager mm = music.Add<MusicManager>();
            mm.menuMusic = new AudioClip { name = "Menu" };
            mm.mainGameMusic = new AudioClip { name = "Game" };
            mm.bossMusic = new AudioClip { name = "Boss" };
            // The music source starts on the menu clip and loops.
            music.GetComponent<AudioSource>().clip = mm.menuMusic;
            GameObject amb = Go("AmbienceSource");
            amb.Add<AudioSource>().loop = true;
            amb.Add<AmbienceSource>();
            gc.musicManager = music;
            gc.ambienceSource = amb;
        }

        static void Services()
        {
            AdColonyManager ads = Go("AdColonyManager").Add<AdColonyManager>();
            ads.continueVideoButton = Go(panels[8], "Btn_VideoContinue");
            // The continue button on panels[8] calls PlayVideoForContinueAtCountdown on the
            // AdColonyManager.
            Button(ads.continueVideoButton, ads, "PlayVideoForContinueAtCountdown");
            Go("ChartBoostManager").Add<ChartBoostManager>();
            Go("UnibillManager").Add<UnibillManager>();
            // The share image is a blank 4 by 4 texture.
            Go("SocialManager").Add<SocialManager>().image = new Texture2D(4, 4) { name = "share_image" };
        }
    }
}
