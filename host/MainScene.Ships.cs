// Scene 1: the prefabs the spawner and the ships instantiate: the enemy ship types, their shots
// and the particle effects, with the components, children, colliders, tags and layers the scripts use.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        /// <summary>
        /// EnemyPrefabs assigns these before it builds any ship, and ShipPrefab gives them to the
        /// ships that shoot.
        /// </summary>
        static GameObject enemyShell, enemyTorpedo;

        // A particle effect that plays once for its lifetime.
        static GameObject ParticlePrefab(string name, float lifetime = 0.5f)
        {
            // Duration and start lifetime are both set to the lifetime, 0.5 s unless another value
            // is given.
            return Prefab(name, go =>
            {
                ParticleSystem p = go.Add<ParticleSystem>();
                p.duration = lifetime;
                p.startLifetime = lifetime;
                return go;
            });
        }

        static GameObject EnemyShot(string name, string type, float speed, float impact)
        {
            return Prefab(name, go =>
            {
                // Each shot is tagged EnemyBullet and put on layer 18. EnemyWeaponInfo keeps its
                // Mesh and Trail children through myMesh and myParticleObj, with 1 health and the
                // speed and impact it was given.
                go.tag = "EnemyBullet";
                go.layer = 18;
                Trigger(go, new Vector3(0.3f, 1, 0.6f), true);
                GameObject mesh = Go(go, "Mesh");
                mesh.Add<MeshRenderer>().sharedMaterial = new Material { name = name };
                GameObject particles = Go(go, "Trail");
                particles.Add<ParticleSystem>().startLifetime = 0.2f;
                EnemyWeaponInfo w = go.Add<EnemyWeaponInfo>();
                w.type = type;
                w.speed = speed;
                w.healthImpact = impact;
                w.health = 1;
                w.myMesh = mesh;
                w.myParticleObj = particles;
                return go;
            });
        }

        // An enemy ship: its mesh, its collider on layer 9 tagged "Enemy", and what its type needs.
        static GameObject ShipPrefab(string type, int typeNo, float speed, float health, int coins, float impact)
        {
            return Prefab(type, go =>
            {
                Enemy e = go.Add<Enemy>();
                e.type = type;
                e.shipTypeNo = typeNo;
                e.shipRelativeSpeed = speed;
                e.health = health;
                e.coinsIn = coins;
                e.healthImpact = impact;
                e.width = 3;
                // Boats are 4.5 long and every other type is 7.5. The name tests use EndsWith, so
                // DuelSubmarine also counts as a submarine, and DuelDestroyer and DuelSubmarine
                // also shoot.
                e.length = type == "Boat" ? 4.5f : 7.5f;
                e.zigZag = type == "ZigZag";
                e.submarine = type.EndsWith("Submarine");
                e.shooting = type.EndsWith("Destroyer") || type.EndsWith("Submarine");
                e.emergingSpeed = 8;
                e.emergingWait = 1;
                e.duelEmergeFactor = 4;
                // For ZigZag, the parts hang under an animated child that loops a 2 s clip, so the
                // mesh and collider follow that animation. Every other type puts its parts on the
                // root.
                GameObject hull = e.zigZag ? Go(go, "ZigZagAnim") : go;
                if (e.zigZag)
                {
                    Animation a = hull.Add<Animation>();
                    a.clip = "ZigZag";
                    a.loop = true;
                    a["ZigZag"].length = 2;
                    a.Play("ZigZag");
                }
                // Submarines get neither a splash child nor a damaged mesh.
                if (!e.submarine) Go(hull, "splash");
                e.defaultMesh = Go(hull, "Mesh");
                e.defaultMesh.Add<MeshRenderer>().sharedMaterial = new Material { name = type };
                if (!e.submarine)
                {
                    e.damagedMesh = Go(hull, "DamagedMesh").Off();
                    e.damagedMesh.Add<MeshRenderer>().sharedMaterial = new Material { name = type + "_damaged" };
                }
                GameObject col = Go(hull, "Collider");
                col.tag = "Enemy";
                col.layer = 9;
                // From the waterline (torpedoes) up past the deck (shells, probes, the beam).
                Trigger(col, new Vector3(e.width, 3, e.length), true);
                // The collider sits on a child object, and uberparent points from it back to the
                // ship's root, which carries the Enemy.
                col.Add<EnemyCollider>().uberparent = go;
                e.myColliderObj = col;
                if (e.shooting)
                {
                    // Submarines fire torpedoes and destroyers fire shells.
                    e.weapon = e.submarine ? enemyTorpedo : enemyShell;
                    e.bulletOrigin = Go(go, "BulletOrigin").At(0, 0, e.length / 2);
                    e.shootParticlesObj = Go(go, "ShootParticles");
                    e.shootParticlesObj.Add<ParticleSystem>();
                }
                return go;
            });
        }

        static void EnemyPrefabs(EnemySpawner sp)
        {
            enemyShell = EnemyShot("EnemyShell", "Cannon", 6, 0.1f);
            enemyTorpedo = EnemyShot("EnemyTorpedo", "Torpedo", 4, 0.15f);
            // Types pair up for the wave icons: 1-2, 3-4, 5-6, 8-9.
            GameObject boat = ShipPrefab("Boat", 1, 1.5f, 1, 5, 0.1f);
            GameObject ship = ShipPrefab("Ship", 3, 1, 2, 10, 0.15f);
            GameObject zigzag = ShipPrefab("ZigZag", 5, 1.2f, 2, 15, 0.15f);
            GameObject destroyer = ShipPrefab("Destroyer", 7, 0.8f, 3, 20, 0.2f);
            GameObject submarine = ShipPrefab("Submarine", 8, 0.8f, 2, 25, 0.2f);
            // The five types in rising order: each later type has lower speed and pays more coins.
            sp.allEnemyTypes = new[] { boat, ship, zigzag, destroyer, submarine };
            GameObject[][] waves =
            {
                new[] { boat },
                new[] { boat, ship },
                new[] { boat, ship, zigzag },
                new[] { ship, zigzag, destroyer },
                new[] { boat, destroyer, submarine },
            };
            // Each difficulty starts one wave set further along and then stays on the last set. In
            // d1, waves 1-5 use sets 0-4; in d4, wave 1 uses set 3 and waves 2-5 use set 4.
            sp.d1_wave_1Ships = waves[0]; sp.d1_wave_2Ships = waves[1]; sp.d1_wave_3Ships = waves[2]; sp.d1_wave_4Ships = waves[3]; sp.d1_wave_5Ships = waves[4];
            sp.d2_wave_1Ships = waves[1]; sp.d2_wave_2Ships = waves[2]; sp.d2_wave_3Ships = waves[3]; sp.d2_wave_4Ships = waves[4]; sp.d2_wave_5Ships = waves[4];
            sp.d3_wave_1Ships = waves[2]; sp.d3_wave_2Ships = waves[3]; sp.d3_wave_3Ships = waves[4]; sp.d3_wave_4Ships = waves[4]; sp.d3_wave_5Ships = waves[4];
            sp.d4_wave_1Ships = waves[3]; sp.d4_wave_2Ships = waves[4]; sp.d4_wave_3Ships = waves[4]; sp.d4_wave_4Ships = waves[4]; sp.d4_wave_5Ships = waves[4];
            // The duel's ships, by spawner level: the two strongest fire at the other coast.
            GameObject duelDestroyer = ShipPrefab("DuelDestroyer", 7, 0.8f, 3, 0, 0.25f);
            GameObject duelSubmarine = ShipPrefab("DuelSubmarine", 9, 0.8f, 2, 0, 0.25f);
            sp.duelShips = new[] { boat, ship, zigzag, duelDestroyer, duelSubmarine };
            sp.duelSpawner = Prefab("DuelSpawner", go => { go.Add<DuelSpawner>().relativeWidth = 4; return go; });
            sp.duelP1SpawnTimeoutMin = sp.duelP2SpawnTimeoutMin = 1;
            sp.duelP1SpawnTimeoutMax = sp.duelP2SpawnTimeoutMax = 2;
            sp.duelSpawnersMergeSpeed = 1;

            ParticleManager pm = Go("ParticleManager").GetComponent<ParticleManager>();
            pm.mgunMissLimit = 10;
            pm.mgunHitLimit = 10;
            // Every public GameObject field of ParticleManager gets a one-shot effect named after
            // that field, so casetXplosionPrtObj, used below, is filled here.
            foreach (System.Reflection.FieldInfo f in typeof(ParticleManager).GetFields())
                if (f.FieldType == typeof(GameObject)) f.SetValue(pm, ParticlePrefab(f.Name));
            // The cluster bomb's shards: they fall onto the water's touch plane, whose TouchControl
            // resolves each hit; the tag names the weapon as the kill counts know it.
            ParticleSystem shards = pm.casetXplosionPrtObj.GetComponent<ParticleSystem>();
            pm.casetXplosionPrtObj.tag = "Cluster Shards";
            shards.collides = true;
            // The mask holds only bit 11 (value 2048), so the shards collide with layer 11 alone.
            shards.collidesWithMask = 1 << 11;
            shards.collisionSpread = 2;
        }
    }
}
