// Scene 1: the players' turrets and the spawners, with the prefabs they launch and spawn.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        /// <summary>
        /// Created once in Players and shared by both turrets: each Cannon gets crosshair as its
        /// target and shell as its default weapon, so both players fire the same Shell prefab.
        /// </summary>
        static GameObject crosshair, shell;

        // WeaponInfo flies a projectile of the player's; its trail is the particle it waits on.
        static void Arm(GameObject go, string type, float speed, float strength)
        {
            GameObject trail = Go(go, "Trail");
            // A lifetime of 0.1 is the only particle setting made here; every projectile that goes
            // through Arm gets the same short trail.
            trail.Add<ParticleSystem>().startLifetime = 0.1f;
            WeaponInfo w = go.Add<WeaponInfo>();
            w.projectileType = type;
            w.speed = speed;
            w.wpnInitialStrength = strength;
            // Every armed projectile gets a homing torque of 5, including shells and bombs that
            // are not homing, because Arm sets it for all of them.
            w.homingTorque = 5;
            w.myParticleObj = trail;
        }

        // A trigger box with a rigidbody, which is what meets other colliders in flight.
        public static void Trigger(GameObject go, Vector3 size, bool kinematic)
        {
            BoxCollider c = go.Add<BoxCollider>();
            c.isTrigger = true;
            c.size = size;
            // Callers choose the kinematic flag: Probe and the mine pass true, and the homing
            // missile and torpedo pass false.
            go.Add<Rigidbody>().isKinematic = kinematic;
        }

        // The player's projectiles: pooled by SpajzSystem, flown by WeaponInfo.
        static GameObject Projectile(string name, string type, float speed, float strength)
        {
            return Prefab(name, go =>
            {
                // Each prefab gets its own material named after the prefab. No collider or
                // rigidbody is added, unlike Probe and Flier, so these projectiles carry only a
                // renderer and what Arm adds.
                go.Add<MeshRenderer>().sharedMaterial = new Material { name = name };
                Arm(go, type, speed, strength);
                return go;
            });
        }

        // The beam: its ray from Wpn_Laser's position along its facing, drawn by two scrolling planes.
        static GameObject Laser(GameObject go)
        {
            LinearWpnInfo l = go.Add<LinearWpnInfo>();
            // The beam's strength is 2. The machine gun and flamethrower probes use 1.
            l.wpnInitialStrength = 2;
            l.relativeLaserDistance = 1;
            l.laserScaler = Go(go, "Scaler");
            // Both planes sit under the Scaler path fetched just above, so anything set on
            // laserScaler applies to them too.
            l.laserPlaneMain = Go(go, "Scaler/PlaneMain");
            l.laserPlaneSecondary = Go(go, "Scaler/PlaneSecondary");
            foreach (GameObject plane in new[] { l.laserPlaneMain, l.laserPlaneSecondary })
            {
                plane.Add<MeshRenderer>().sharedMaterial = new Material { name = "laser" };
                plane.Add<MaterialMotion>();
                // The planes' queue of 3100 is above the 1000 that MainScene.cs gives the water.
                plane.Add<RenderQueue>().queue = 3100;
            }
            l.laserHitParticleObj = Go(go, "HitParticles");
            l.laserHitParticleObj.Add<ParticleSystem>();
            // The object passed in is returned, not a prefab: the beam is the Cannon/Wpn_Laser
            // object under player one's turret.
            return go;
        }

        // A machine-gun bullet or flame probe: flies straight and hits by trigger.
        static GameObject Probe(string name, System.Action<GameObject> setUp)
        {
            return Prefab(name, go =>
            {
                // The trigger box is 0.3 by 1 by 0.5 and its body is kinematic, which is why it
                // moves as described above without physics.
                Trigger(go, new Vector3(0.3f, 1, 0.5f), true);
                // setUp runs after the collider exists, so the caller's MGunBullet or
                // FlamethrowerHit is added to an object that already has its trigger and
                // rigidbody.
                setUp(go);
                return go;
            });
        }

        // A projectile that flies by its rigidbody and hits by trigger (homing missile, torpedo, mine).
        static GameObject Flier(string name, string type, float speed, float strength, string meshPath, bool kinematic)
        {
            return Prefab(name, go =>
            {
                // The mesh path depends on the caller: the mine passes "scaler/mesh", and the
                // missile and torpedo pass "mesh".
                GameObject mesh = Go(go, meshPath);
                mesh.Add<MeshRenderer>().sharedMaterial = new Material { name = name };
                // The case is chosen by an exact match on the type string, so only "Mine" gets a
                // sphere trigger of radius 0.5 and the looping "mine_float" clip on its mesh.
                if (type == "Mine")
                {
                    SphereCollider sc = go.Add<SphereCollider>();
                    sc.isTrigger = true;
                    sc.radius = 0.5f;
                    go.Add<Rigidbody>().isKinematic = kinematic;
                    Animation a = mesh.Add<Animation>();
                    a.clip = "mine_float";
                    a.loop = true;
                }
                else Trigger(go, new Vector3(0.4f, 0.5f, 1), kinematic);
                // Arm comes after the collider in both branches, so every flier also has its trail
                // and WeaponInfo.
                Arm(go, type, speed, strength);
                return go;
            });
        }

        static void Players()
        {
            crosshair = Prefab("Target", go =>
            {
                // The ripple particle loops, so the crosshair keeps rippling for as long as it is
                // shown.
                Go(go, "targgeting_system/target_ripple").Add<ParticleSystem>().loop = true;
                return go;
            });
            shell = Projectile("Shell", "Cannon", 40, 1);
            foreach (GameObject p in new[] { player, player2 })
            {
                // In each pass, second is false for player and true for player2. It sets player_2
                // and decides below which objects the turret gets.
                bool second = p == player2;
                p.Layer(12);
                BoxCollider pc = p.Add<BoxCollider>();
                pc.size = new Vector3(2, 1, 2);
                Cannon c = p.Add<Cannon>();
                c.player_2 = second;
                c.cannon = Go(p, "Cannon");
                Animation anim = c.cannon.Add<Animation>();
                foreach (string clip in new[] { "player_door_open", "player_door_close", "player_gun_shoot" })
                    anim[clip].length = 0.3f;
                // Both turrets are handed the same touch plane object.
                c.toucher = Go("_GamePlay/TouchScaler/Touch_Plane");
                c.bulletOrigin = Go(p, "Cannon/BulletOrigin").At(0, 2, 1).transform;
                c.target = crosshair;
                c.wpnDefault = shell;
                // These prefab builders run inside the loop, so each turret gets its own
                // ClusterBomb, SplashBomb, HomingMissile, Torpedo and Mine prefabs, while the
                // Shell is shared. Speeds: bombs 30, missile and torpedo 10, mine 0.
                c.wpnCaset = Projectile("ClusterBomb", "Cluster Bomb", 30, 1);
                c.wpnSplash = Projectile("SplashBomb", "Splash", 30, 1);
                c.wpnHoming = Flier("HomingMissile", "Homing Missile", 10, 2, "mesh", false);
                c.wpnTorpedo = Flier("Torpedo", "Torpedo", 10, 3, "mesh", false);
                c.wpnMine = Flier("Mine", "Mine", 0, 3, "scaler/mesh", true);
                // The name is built from the turret, giving "PlayerLookAt" for player one and
                // "Player_2LookAt" for player two.
                c.cannonLookAt = Go((second ? "Player_2" : "Player") + "LookAt");
                c.lookAtSpeed = 10;
                c.shootingPauseLimit = 0.1f;
                c.shootParticlesObj = Go(p, "Cannon/ShootParticles");
                c.shootParticlesObj.Add<ParticleSystem>();
                c.shellParticlesObj = Go(p, "Cannon/ShellParticles");
                c.shellParticlesObj.Add<ParticleSystem>();
                // Each turret has two shields, both made inactive from the start.
                c.shields = new[] { Go(p, "Shield_1").Off(), Go(p, "Shield_2").Off() };
                c.coolDownSpeed = 1;
                // Player two has no picker, flamethrower, laser or HUD objects.
                if (second) continue;
                // The picker opens with Play(true) and closes with Play(false).
                // The 3D picker sits above the turret at y 10, where the finger's ray from the
                // turret meets its slots; its tween's end tells the turret (FinishWpnSelectorAnim).
                c.wpnSelector = Go("WpnSelector").At(0, 10, 0).Off();
                Fade(c.wpnSelector);
                UIPlayTween pt = Toggler(c.wpnSelector);
                // With playDirection 1, Play(true) runs the tweens forward and Play(false) runs
                // them in reverse.
                pt.playDirection = 1;
                // With DoNotDisable, the end of the tween never deactivates the selector in either
                // direction; only the call to FinishWpnSelectorAnim follows.
                pt.disableWhenFinished = UIPlayTween.DisableCondition.DoNotDisable;
                pt.onFinished.Add(new EventDelegate(c, "FinishWpnSelectorAnim"));
                c.nGuiWpnSelector = Go(ui, "Container_Gameplay/Pnl_Gameplay/NGUI_WpnSelector").Off();
                Fade(c.nGuiWpnSelector);
                // The 2D selector is faded and toggled the same way, but no finish callback is
                // added to it.
                Toggler(c.nGuiWpnSelector).playDirection = 1;
                c.flamethrowerParticlesObj = Go(p, "Cannon/FlamethrowerParticles");
                c.flamethrowerParticlesObj.Add<ParticleSystem>();
                c.heatingTextureObj = Go(p, "Cannon/HeatingTexture");
                c.heatingTextureObj.Add<AudioSource>();
                c.laserBzzOriginObj = Go(p, "Cannon/LaserBzzOrigin");
                c.laserBzzOriginObj.Add<ParticleSystem>();
                c.mGunShootingAnimObj = Go(p, "Cannon/MGunShootingAnim");
                c.mGunShootingAnimObj.Add<Animation>();
                // The animation object is made inactive only after its Animation is added.
                c.mGunShootingAnimObj.Off();
                c.wpnTexture = Go(p, "Cannon/WpnTexture");
                c.wpnTexture.Add<MeshRenderer>();
                c.wpnTexture.Add<MeshAtlas>();
                c.bulletIconParent = Go(ui, "Container_Gameplay/Pnl_Gameplay/BulletIcons");
                // The icon rows get five bullet sprites, four missile sprites and three torpedo
                // sprites. The torpedo parent is fetched before the missile parent, but its
                // sprites are added last.
                for (int i = 0; i < 5; i++) Sprite(c.bulletIconParent, "Bullet_" + i, "bullet");
                c.torpedoIconParent = Go(ui, "Container_Gameplay/Pnl_Gameplay/TorpedoIcons");
                c.missileIconParent = Go(ui, "Container_Gameplay/Pnl_Gameplay/MissileIcons");
                for (int i = 0; i < 4; i++) Sprite(c.missileIconParent, "Missile_" + i, "missile");
                for (int i = 0; i < 3; i++) Sprite(c.torpedoIconParent, "Torpedo_" + i, "torpedo");
                c.warningIcon = Go(ui, "Container_Gameplay/Pnl_Gameplay/WarningIcon");
                c.warningIcon.Add<UISprite>();
                c.wpnLaser = Laser(Go(p, "Cannon/Wpn_Laser"));
                // Machine-gun bullets fly at 25 with a distance limit of 1. Flame probes fly at 12
                // with a limit of 0.4, so flames reach less far.
                c.wpnMchnGun = Probe("Wpn_MachineGun", go => { MGunBullet b = go.Add<MGunBullet>(); b.speed = 25; b.relativeDistanceLimit = 1; b.wpnInitialStrength = 1; });
                c.wpnFlamethrower = Probe("Wpn_Flamethrower", go => { FlamethrowerHit f = go.Add<FlamethrowerHit>(); f.speed = 12; f.relativeDistanceLimit = 0.4f; f.wpnInitialStrength = 1; });
                // ShieldSound is added only to player one's shields, since player two leaves the
                // loop at the continue above.
                foreach (GameObject sh in c.shields) sh.Add<ShieldSound>();
            }
            gc.playerCannonObj = player;
            gc.player2CannonObj = player2;
            player.transform.position = new Vector3(0, 0, -8);
            // The turrets face each other across the water, at z -8 and z 8.
            player2.transform.position = new Vector3(0, 0, 8);
            // Player two is built in full but starts inactive.
            player2.Off();
        }

        static void Spawners()
        {
            spawnerObj.Add<AudioSource>();
            Go(spawnerObj, "SubmarineSoundObj").Add<AudioSource>();
            // The spawner shares its object with the two AudioSources added above.
            EnemySpawner sp = spawnerObj.Add<EnemySpawner>();
            sp.guiControlObj = Go("GUI_Control");
            sp.spajz = Go("Spajz");
            sp.enemiesMaterial = new Material { name = "enemies" };
            sp.p2Material = new Material { name = "p2ships" };
            // Five boats per width is the only spawner layout value set here.
            sp.boatsPerWidth = 5;
            sp.allShipSpeedsModifier = 1;
            EnemyPrefabs(sp);
            GameObject icon = Go(ui, "Container_Gameplay/Pnl_Gameplay/DuelIcons/DuelIcon");
            Sprite(icon, "Foreground");
            // Only one duel icon is made, and it holds a single Foreground sprite.
            sp.playerDuelIcons.Add(icon);

            GameObject crates = Go("_GamePlay/CrateSpawner");
            CrateSpawner cs = crates.Add<CrateSpawner>();
            // There are 12 slots, one per CrateKinds row. The count must match the table's length,
            // or an index will fail or a slot will stay empty.
            cs.crates = new GameObject[12];
            for (int i = 0; i < 12; i++) cs.crates[i] = CratePrefab(i);
            gc.spawnerObj = spawnerObj;
            gc.gameplayObj = gameplayObj;
        }

        // The crate kinds in CrateSpawner's fixed order: kits, coins, health, bullets, mines, then the refills.
        static readonly string[][] CrateKinds =
        {
            new[] { "rpkits", "" }, new[] { "coins", "" }, new[] { "health", "" }, new[] { "bullets", "" }, new[] { "mines", "" },
            new[] { "wpnRefill", "Laser" }, new[] { "wpnRefill", "Homing Missile" }, new[] { "wpnRefill", "Cluster Bomb" },
            new[] { "wpnRefill", "Torpedo" }, new[] { "wpnRefill", "Machine Gun" }, new[] { "wpnRefill", "Shield" },
            new[] { "wpnRefill", "Flamethrower" },
        };

        static GameObject CratePrefab(int i)
        {
            // The name joins the kind with the refill weapon, spaces removed. For example, i 6
            // gives "Crate_wpnRefillHomingMissile", and i 1 gives "Crate_coins" because its second
            // entry is empty.
            return Prefab("Crate_" + CrateKinds[i][0] + CrateKinds[i][1].Replace(" ", ""), go =>
            {
                go.layer = 16;
                go.Add<MeshRenderer>().sharedMaterial = new Material { name = "crate" };
                BoxCollider box = go.Add<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(1.5f, 1, 1.5f);
                // The crate is its own uberparent, so its EnemyCollider points back at the crate
                // object itself.
                go.Add<EnemyCollider>().uberparent = go;
                Crate c = go.Add<Crate>();
                c.type = CrateKinds[i][0];
                c.refillWpn = CrateKinds[i][1];
                c.initialHealth = 1;
                c.repairKitsIn = 1;
                // coinsIn holds three amounts, 10, 20 and 30. The other contents are single values
                // of 1.
                c.coinsIn = new[] { 10, 20, 30 };
                c.bulletsIn = 1;
                c.emergingSpeed = 4;
                c.wait = 4;
                c.size = 2;
                return go;
            });
        }
    }
}
