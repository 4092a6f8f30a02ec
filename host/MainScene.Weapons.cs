// Scene 1: the weapon manager's settings, the weapon buttons of the shop, the finish menu and the
// in-game picker, and the atlas manager's materials, atlases and fonts.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class MainScene
    {
        // Display name, and the prefix of WeaponManager's fields for it.
        static readonly string[][] WeaponNames =
        {
            new[] { "Cluster Bomb", "caset" }, new[] { "Homing Missile", "homing" }, new[] { "Laser", "laser" },
            new[] { "Machine Gun", "machineGun" }, new[] { "Flamethrower", "flamethrower" },
            new[] { "Torpedo", "torpedo" }, new[] { "Shield", "shield" },
        };

        /// <summary>
        /// Returns the GUI_WpnButton so callers can set its role flags. The button calls
        /// "ClickedWpnBtn", and it carries a background, an ammo bar and an upper-case label of the
        /// weapon's name.
        /// </summary>
        static GUI_WpnButton WeaponButton(GameObject parent, string name, string wpn)
        {
            GameObject b = Go(parent, name);
            GUI_WpnButton w = b.Add<GUI_WpnButton>();
            w.wpn = wpn;
            Button(b, w, "ClickedWpnBtn");
            Sprite(b, "Background");
            Sprite(b, "Bar_Ammo/Foreground");
            w.myLabel = Label(b, "Label", wpn.ToUpper()).gameObject;
            return w;
        }

        static void Weapons()
        {
            WeaponManager wm = weaponManagerObj.Add<WeaponManager>();
            wm.unboughtButtonColor = new Color(0.5f, 0.5f, 0.5f);
            wm.boughtButtonColor = Color.white;
            // Device.Show counts a level tick only when its color equals this green.
            wm.equippedButtonColor = Color.green;
            wm.shieldJammedIcon = Go(panels[12], "ShieldJammedIcon").Off();
            wm.defaultLimit = 3; wm.casetLimit = 1; wm.splashLimit = 1; wm.mineLimit = 3; wm.homingLimit = 4;
            wm.laserLimit = 1; wm.mchnGunLimit = 1; wm.flamethrowerLimit = 1; wm.torpedoLimit = 1; wm.shieldLimit = 1;
            // Per level, 1 to 4 (the mine and splash upgrades stop below level 4).
            wm.shieldRefillTimes = new float[] { 10, 8, 6, 4 };
            wm.laserStrengths = new float[] { 2, 3, 4, 5 };
            wm.machineGunStrengths = new float[] { 0.5f, 0.75f, 1, 1.25f };
            wm.flamethrowerStrengths = new float[] { 1, 1.5f, 2, 2.5f };
            wm.torpedoAmounts = new[] { 1, 2, 3, 4 };
            wm.homingAmounts = new[] { 2, 3, 4, 5 };
            wm.casetAmounts = new[] { 6, 8, 10, 12 };
            wm.splashAmounts = new[] { 1, 2, 3, 4 };
            wm.mineAmounts = new[] { 3, 4, 5, 6 };
            wm.homingAmmo = 20; wm.clusterAmmo = 20; wm.torpedoAmmo = 20; wm.machineGunAmmo = 30;
            wm.shieldAmmo = 30; wm.flamethrowerAmmo = 30; wm.laserAmmo = 20;
            wm.minePrice = 500; wm.casetPrice = 1000; wm.homingPrice = 1000; wm.shieldPrice = 1000; wm.laserPrice = 1000;
            wm.machineGunPrice = 1000; wm.flamethrowerPrice = 1000; wm.torpedoPrice = 1000; wm.splashPrice = 500;
            wm.mineUpgradePrice = 500; wm.homingUpgradePrice = 500; wm.torpedoUpgradePrice = 500; wm.casetUpgradePrice = 500;
            wm.splashUpgradePrice = 500; wm.shieldUpgradePrice = 500; wm.machineGunUpgradePrice = 500;
            wm.flamethrowerUpgradePrice = 500; wm.laserUpgradePrice = 500;
            wm.mineAmmoPrice = 5; wm.homingAmmoPrice = 10; wm.torpedoAmmoPrice = 10; wm.casetAmmoPrice = 10; wm.splashAmmoPrice = 5;
            wm.shieldAmmoPrice = 5; wm.machineGunAmmoPrice = 5; wm.flamethrowerAmmoPrice = 5; wm.laserAmmoPrice = 10;

            // The shop's weapon list, the finish menu's buttons and the single-weapon panel.
            GameObject shop = panels[5], finish = panels[9], single = panels[14];
            // Fields are reached by prefix plus suffix: "laser" gives laserButton,
            // laserButtonAtFinish, laserLvlButton, laserLvlButtonTicks and laserButtonInGame. A
            // prefix with no matching field stops the build with an exception.
            var t = typeof(WeaponManager);
            GameObject[] shopButtons = new GameObject[WeaponNames.Length];
            for (int i = 0; i < WeaponNames.Length; i++)
            {
                string wpn = WeaponNames[i][0], f = WeaponNames[i][1];
                // Spaces are dropped for object names, so "Cluster Bomb" becomes
                // "Btn_ClusterBomb".
                string key = wpn.Replace(" ", "");
                GUI_WpnButton sb = WeaponButton(shop, "Btn_" + key, wpn);
                sb.fromMenuButton = true;
                // The shop button and the finish-menu button both switch to menu state 14.
                sb.gameObject.Add<GUI_MenuChange>().nextMenuState = 14;
                shopButtons[i] = sb.gameObject;
                GUI_WpnButton fb = WeaponButton(finish, "Weapons/Btn_" + key, wpn);
                fb.fromFinishedButton = true;
                fb.gameObject.Add<GUI_MenuChange>().nextMenuState = 14;
                t.GetField(f + "Button").SetValue(wm, sb.gameObject);
                t.GetField(f + "ButtonAtFinish").SetValue(wm, fb.gameObject);
                // Its level button on the single-weapon panel: ticks for the level, a tap upgrades.
                GUI_WpnButton lb = WeaponButton(single, "Levels/Lvl_" + key, wpn);
                lb.upgradeBtn = true;
                GameObject lvl = lb.gameObject;
                t.GetField(f + "LvlButton").SetValue(wm, lvl);
                GameObject[] ticks = new GameObject[4];
                // Four ticks, Tick_1 to Tick_4, one for each level.
                for (int k = 0; k < 4; k++) ticks[k] = Sprite(lvl, "Tick_" + (k + 1)).gameObject;
                t.GetField(f + "LvlButtonTicks").SetValue(wm, ticks);

                // The in-game picker: a slot in the world (layer 19) paired with its NGUI icon.
                GameObject slot = Go(Go("WpnSelector"), "Slot_" + key).Layer(19);
                // The slot takes the display name, which Device.Show prints for picker slots.
                slot.name = wpn;
                BoxCollider sc = slot.Add<BoxCollider>();
                sc.size = new Vector3(1, 1, 1);
                // Spreads the slots over an arc from 160° down to 20°, 140/6, about 23.3°, apart
                // for seven weapons. For i=3 the angle is 90°, which passes (0, 0, 2.5).
                float angle = (160 - i * 140f / (WeaponNames.Length - 1)) * Mathf.Deg2Rad;
                slot.At(2.5f * Mathf.Cos(angle), 0, 2.5f * Mathf.Sin(angle));
                GUI_WeaponSelector ws = slot.Add<GUI_WeaponSelector>();
                GameObject icon = Go(panels[12], "NGUI_WpnSelector/Icon_" + key);
                GUI_WeaponSelector wi = icon.Add<GUI_WeaponSelector>();
                wi.isNgui = true;
                // The world slot and its NGUI icon name each other through myPair.
                wi.myPair = slot;
                ws.myPair = icon;
                Toggler(icon);
                GUI_WpnButton ib = WeaponButton(panels[12], "NGUI_WpnSelector/Icon_" + key, wpn);
                ib.atGameButton = true;
                t.GetField(f + "ButtonInGame").SetValue(wm, icon);
                // The machine gun's selector field uses the prefix "mchnGun", giving
                // mchnGunSelectorCollider; every other weapon keeps its own prefix.
                t.GetField((f == "caset" ? "caset" : f == "machineGun" ? "mchnGun" : f) + "SelectorCollider").SetValue(wm, slot);
            }
            // Mine and Splash get only level buttons with four ticks, with no shop, finish or
            // picker buttons.
            foreach (string[] extra in new[] { new[] { "Mine", "mine" }, new[] { "Splash", "splash" } })
            {
                GameObject lvl = Go(single, "Levels/Lvl_" + extra[0]);
                t.GetField(extra[1] + "LvlButton").SetValue(wm, lvl);
                t.GetField(extra[1] + "LvlButtonTicks").SetValue(wm, new[] { Sprite(lvl, "Tick_1").gameObject, Sprite(lvl, "Tick_2").gameObject, Sprite(lvl, "Tick_3").gameObject, Sprite(lvl, "Tick_4").gameObject });
            }
            // "All Weapons" refills every weapon at once, from the shop and from the finish menu.
            WeaponButton(shop, "Btn_AllWeapons", "All Weapons").refillBtn = true;
            WeaponButton(finish, "Weapons/Btn_AllWeapons", "All Weapons").refillBtn = true;

            Label(single, "SingleWpnMenuBox/Label_SingleWpnMenuHeadline");
            Sprite(single, "Bkgnd_WpnIcon/Background");
            GUI_WpnButton buy = WeaponButton(single, "Btn_WpnBuy", "");
            buy.buyBtn = true;
            WeaponButton(single, "Btn_WpnRefill", "").refillBtn = true;
            Sprite(single, "Bar_Ammo/Foreground");
            Go(single, "Bkgnd_WpnTutorial").Add<UITexture>();
            Label(single, "Lbl_UnlockWeapon");
            Toggler(Go(single, "Lbl_UnlockWeapon"));
            Label(shop, "Lbl_UnlockWeapon");
            Toggler(Go(shop, "Lbl_UnlockWeapon"));

            // TutorialManager and WeaponManager share the same array, in WeaponNames order.
            Go("TutorialManager").GetComponent<TutorialManager>().wpnButtons = shopButtons;
            wm.wpnButtons = shopButtons;
        }

        static void Atlases()
        {
            AtlasManager am = Go("AtlasManager").Add<AtlasManager>();
            // Every public Material field gets a new material named after the field; this includes
            // coastMat, which Device.Show reads.
            foreach (System.Reflection.FieldInfo f in typeof(AtlasManager).GetFields())
                if (f.FieldType == typeof(Material)) f.SetValue(am, new Material { name = f.Name });
            am.background = Go(panels[0], "Texture_Background");
            am.background.Add<UITexture>();
            am.wpnIcon = player.transform.Find("Cannon/WpnTexture").gameObject;
            am.ReferenceAtlas = Go("Atlases/UIAtlas_Reference").Add<UIAtlas>();
            am.LDAtlasName = "UIAtlas_LD";
            am.SDAtlasName = "UIAtlas_SD";
            am.HDAtlasName = "UIAtlas_HD";
            am.fontAtlasNames = new[] { "Font_Main" };
            // Device.Show writes the replacement of this first font reference.
            am.fontReferenceAtlases = new[] { Go("Atlases/Font_Main_Reference").Add<UIFont>() };
            // The atlases and fonts each tier loads by resource name.
            foreach (string n in new[] { "UIAtlas_LD", "UIAtlas_SD", "UIAtlas_HD" })
                Resources.registered[n] = Prefab(n, go => { go.Add<UIAtlas>(); return go; });
            foreach (string n in new[] { "Font_Main_SD", "Font_Main_HD" })
                Resources.registered[n] = Prefab(n, go => { go.Add<UIFont>(); return go; });
        }
    }
}
