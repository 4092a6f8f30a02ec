/*
 * Tracks each weapon's state for the store and HUD: whether it is unlocked and bought, its upgrade
 * level, its per-level power or amount, its bullet limit, its prices and its remaining ammo. It
 * also keeps the weapon buttons on three screens in step with that state. Most state sits in
 * public static fields, so every script and every instance shares one copy; inspector-set instance
 * fields supply the starting values. UpdateStaticVars copies limits into the statics,
 * UpdateNonStaticVars copies levels back out, and LevelWeapons turns levels into strengths and
 * amounts. Start loads bought flags, levels and remaining ammo from SecuredPlayerPrefs and colours
 * the buttons, and only then calls LevelWeapons, which needs the levels loaded; buy, upgrade and
 * refill calls each write their change, save it and repaint the affected buttons.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A MonoBehaviour that runs as a component on a scene object. Because nearly all runtime state is
/// static, every instance reads and writes the same values, and each instance's Start copies its
/// own inspector values over them again.
/// </summary>
[Serializable]
public class WeaponManager : MonoBehaviour
{
/*--------------------------------------- All the weapon vars -------------------------------------*/
public Color unboughtButtonColor;
/// <summary>
/// Store buttons use unboughtButtonColor for weapons not yet bought and boughtButtonColor for
/// bought ones. Level ticks use equippedButtonColor for levels reached and boughtButtonColor for
/// levels not yet reached.
/// </summary>
public Color boughtButtonColor;
public Color equippedButtonColor;
/// <summary>
/// When set, Start calls UnlockAllWeaponsAtStart after loading saved state, so the saved values are
/// overridden in memory.
/// </summary>
public bool unlockAllWpnsAtStart;
/// <summary>
/// Shown by JamShield and hidden by ReleaseShield.
/// </summary>
public GameObject shieldJammedIcon;

/// <summary>
/// Inspector values for the bullet limits. UpdateStaticVars copies each one into its matching
/// static field, and the statics are what change at runtime. The first five are whole counts and
/// the last five are floats.
/// </summary>
public int defaultLimit;
public int casetLimit;
public int splashLimit;
/// <summary>
/// Replaced by LevelWeapons with mineAmounts[mineLevelStatic - 1], so the inspector value only
/// holds until Start reaches LevelWeapons.
/// </summary>
public int mineLimit;
public int homingLimit;
public float laserLimit;
public float mchnGunLimit;
public float flamethrowerLimit;
public float torpedoLimit;
public float shieldLimit; 
/// <summary>
/// Start and UnlockWeapon enable these colliders once the matching weapon is bought and call
/// UnscheduleMyIcon on their GUI_WeaponSelector. Start disables a collider while its weapon is
/// unbought.
/// </summary>
public GameObject casetSelectorCollider;
public GameObject homingSelectorCollider;
public GameObject laserSelectorCollider;
public GameObject mchnGunSelectorCollider;
public GameObject flamethrowerSelectorCollider;
public GameObject torpedoSelectorCollider;
public GameObject shieldSelectorCollider;

//Variables for refill/shield time
public float[] shieldRefillTimes;
/// <summary>
/// LevelWeapons fills this from shieldRefillTimes, where index 0 holds the level 1 value.
/// UpdateStaticVars also copies the inspector value into the static before the tables are applied.
/// </summary>
public float shieldRefillTime;
static public float shieldRefillTimeStatic;

//Variables for laser power
public float[] laserStrengths;
/// <summary>
/// Set by LevelWeapons from laserStrengths[laserLevelStatic - 1]; for example, level 3 reads
/// element 2. The table needs at least as many entries as the highest level reached.
/// </summary>
public float laserStrength;
static public float laserStrengthStatic;

//Variables for machine gun power
public float[] machineGunStrengths;
/// <summary>
/// Filled the same way from machineGunStrengths, indexed by machineGunLevelStatic - 1.
/// </summary>
public float machineGunStrength;
static public float machineGunStrengthStatic;

//Variables for flamethrower power
public float[] flamethrowerStrengths;
/// <summary>
/// Filled the same way from flamethrowerStrengths, indexed by flamethrowerLevelStatic - 1.
/// </summary>
public float flamethrowerStrength;
static public float flamethrowerStrengthStatic;

//Variables for amounts per torpedo level
public int[] torpedoAmounts;
/// <summary>
/// LevelWeapons sets this from torpedoAmounts for the current torpedo level.
/// </summary>
public int torpedoAmount;
static public int torpedoAmountStatic;
static public int torpedoAmountLeftStatic;
public int torpedoAmountLeft;

//Variables for amounts per homing missle level
public int[] homingAmounts;
/// <summary>
/// LevelWeapons sets this from homingAmounts for the current homing level.
/// </summary>
public int homingAmount;
static public int homingAmountStatic;
static public int homingAmountLeftStatic;
public int homingAmountLeft;

//Variables for amounts per cluster level
public int[] casetAmounts;
/// <summary>
/// LevelWeapons sets this from casetAmounts, indexed by casetLevelStatic - 1.
/// </summary>
public int casetAmount;
static public int casetAmountStatic;
static public int casetAmountLeftStatic;
public int casetAmountLeft;

//Variables for amounts per splash level
public int[] splashAmounts;
/// <summary>
/// LevelWeapons sets this from splashAmounts, indexed by splashLevelStatic - 1.
/// </summary>
public int splashAmount;
static public int splashAmountStatic;
static public int splashAmountLeftStatic;
public int splashAmountLeft;

//Variables for amounts per mine level
public int[] mineAmounts;

/// <summary>
/// Start loads these from SecuredPlayerPrefs booleans, and they gate JamShield and ReleaseShield.
/// They are separate from the bought flags, which come from the "Bt" keys.
/// </summary>
static public bool laserUnlocked;
static public bool shieldUnlocked;
static public bool homingUnlocked;
static public bool machineGunUnlocked;
static public bool torpedoUnlocked;
static public bool clusterUnlocked;
static public bool flamethrowerUnlocked;
/// <summary>
/// Instance copies of the static levels, refreshed by UpdateNonStaticVars. Writing to these has no
/// effect on the statics.
/// </summary>
public int mineLevel;
public int homingLevel;
public int casetLevel;
public int splashLevel;
public int torpedoLevel;
public int machineGunLevel;
public int shieldLevel;
public int flamethrowerLevel;
public int laserLevel;

/// <summary>
/// Static copies of the ammo capacities below, set once in Start.
/// </summary>
static public float homingAmmoStatic;
static public float clusterAmmoStatic;
static public float torpedoAmmoStatic;
static public float machineGunAmmoStatic;
static public float shieldAmmoStatic;
static public float flamethrowerAmmoStatic;
static public float laserAmmoStatic;
/// <summary>
/// Full-ammo capacities set in the inspector. A refill, or a start with no saved amount, sets the
/// matching AmmoLeft value to these.
/// </summary>
public int homingAmmo;
public int clusterAmmo;
public int torpedoAmmo;
public int machineGunAmmo;
public int shieldAmmo;
public int flamethrowerAmmo;
public int laserAmmo;

/// <summary>
/// Remaining ammo per weapon, persisted as floats under keys spelled like the fields, such as
/// "homingAmmoLeft".
/// </summary>
static public float homingAmmoLeft;
static public float clusterAmmoLeft;
static public float torpedoAmmoLeft;
static public float machineGunAmmoLeft;
static public float shieldAmmoLeft;
static public float flamethrowerAmmoLeft;
static public float laserAmmoLeft;
/// <summary>
/// Shield ammo recorded when a jam starts and restored by ReleaseShield.
/// </summary>
float shieldAmmoWas;
/// <summary>
/// True between JamShield and ReleaseShield. JamShield checks it, so a second jam does not
/// overwrite shieldAmmoWas with the zero the first jam set.
/// </summary>
static public bool shieldJammed;

//Filling these in the editor are references for button components
public GameObject casetButton;
/// <summary>
/// Each weapon has a button in three sets: the store (no suffix), the finish screen (AtFinish) and
/// the game HUD (InGame). Every one of them needs a GUI_WpnButton component, because UpdateAmmoBars
/// and UpdateWpnIcons call it on all of them.
/// </summary>
public GameObject homingButton;
public GameObject laserButton;
public GameObject machineGunButton;
public GameObject flamethrowerButton;
public GameObject torpedoButton;
public GameObject shieldButton;

public GameObject casetButtonAtFinish;
public GameObject homingButtonAtFinish;
public GameObject laserButtonAtFinish;
public GameObject machineGunButtonAtFinish;
public GameObject flamethrowerButtonAtFinish;
public GameObject torpedoButtonAtFinish;
public GameObject shieldButtonAtFinish;

public GameObject casetButtonInGame;
public GameObject homingButtonInGame;
public GameObject laserButtonInGame;
public GameObject machineGunButtonInGame;
public GameObject flamethrowerButtonInGame;
public GameObject torpedoButtonInGame;
public GameObject shieldButtonInGame;

/// <summary>
/// Upgrade buttons. UpdateTicks colours each one's tick array to show the level.
/// </summary>
public GameObject casetLvlButton;
public GameObject splashLvlButton;
public GameObject mineLvlButton;
public GameObject homingLvlButton;
public GameObject laserLvlButton;
public GameObject machineGunLvlButton;
public GameObject flamethrowerLvlButton;
public GameObject torpedoLvlButton;
public GameObject shieldLvlButton;

//Arrays of the tick level counters on the upgrade buttons
public GameObject[] casetLvlButtonTicks;
/// <summary>
/// Ticks are coloured in array order, so element 0 stands for level 1.
/// </summary>
public GameObject[] splashLvlButtonTicks;
public GameObject[] mineLvlButtonTicks;
public GameObject[] homingLvlButtonTicks;
public GameObject[] laserLvlButtonTicks;
public GameObject[] machineGunLvlButtonTicks;
public GameObject[] flamethrowerLvlButtonTicks;
public GameObject[] torpedoLvlButtonTicks;
public GameObject[] shieldLvlButtonTicks;

/// <summary>
/// Purchase prices. Start copies these, and the upgrade and ammo prices below, into static
/// counterparts so they can be read through the class name.
/// </summary>
public int minePrice;
public int casetPrice;
public int homingPrice;
public int shieldPrice;
public int laserPrice;
public int machineGunPrice;
public int flamethrowerPrice;
public int torpedoPrice;
public int splashPrice;
public int mineUpgradePrice;

public int homingUpgradePrice;
public int torpedoUpgradePrice;
public int casetUpgradePrice;
public int splashUpgradePrice;
public int shieldUpgradePrice;
public int machineGunUpgradePrice;
public int flamethrowerUpgradePrice;
public int laserUpgradePrice;

public int mineAmmoPrice;
public int homingAmmoPrice;
public int torpedoAmmoPrice;
public int casetAmmoPrice;
public int splashAmmoPrice;
public int shieldAmmoPrice;
public int machineGunAmmoPrice;
public int flamethrowerAmmoPrice;
public int laserAmmoPrice;

/// <summary>
/// Runtime limits. They start from the inspector values through UpdateStaticVars; SetBulletLimit
/// then raises three of them, and LevelWeapons replaces mineLimitStatic.
/// </summary>
static public int defaultLimitStatic;
static public int casetLimitStatic;
static public int splashLimitStatic;
static public int mineLimitStatic;
static public int homingLimitStatic;
static public float laserLimitStatic;
static public float mchnGunLimitStatic;
static public float flamethrowerLimitStatic;
static public float torpedoLimitStatic;
static public float shieldLimitStatic;

/// <summary>
/// True when Start found the weapon's "Bt" key, or when UnlockWeapon or UnlockAllWeaponsAtStart set
/// it. Only the key's presence is checked, not its value.
/// </summary>
static public bool mineBought;
static public bool casetBought;
static public bool splashBought;
static public bool homingBought;
static public bool laserBought;
static public bool machineGunBought;
static public bool flamethrowerBought;
static public bool torpedoBought;
static public bool shieldBought;

static public int minePriceStatic;
static public int casetPriceStatic;
static public int homingPriceStatic;
static public int shieldPriceStatic;
static public int laserPriceStatic;
static public int machineGunPriceStatic;
static public int flamethrowerPriceStatic;
static public int torpedoPriceStatic;
static public int splashPriceStatic;
static public int mineUpgradePriceStatic;

static public int homingUpgradePriceStatic;
static public int torpedoUpgradePriceStatic;
static public int casetUpgradePriceStatic;
static public int splashUpgradePriceStatic;
static public int shieldUpgradePriceStatic;
static public int machineGunUpgradePriceStatic;
static public int flamethrowerUpgradePriceStatic;
static public int laserUpgradePriceStatic;

static public int mineAmmoPriceStatic;
static public int homingAmmoPriceStatic;
static public int torpedoAmmoPriceStatic;
static public int casetAmmoPriceStatic;
static public int splashAmmoPriceStatic;
static public int shieldAmmoPriceStatic;
static public int machineGunAmmoPriceStatic;
static public int flamethrowerAmmoPriceStatic;
static public int laserAmmoPriceStatic;

/// <summary>
/// Current upgrade levels, counted from 1. A level is 1 when no "Lv" key is saved and rises by one
/// with each UpgradeWeapon call.
/// </summary>
static public int mineLevelStatic;
static public int homingLevelStatic;
static public int casetLevelStatic;
static public int splashLevelStatic;
static public int torpedoLevelStatic;
static public int machineGunLevelStatic;
static public int shieldLevelStatic;
static public int flamethrowerLevelStatic;
static public int laserLevelStatic;
/*-----------------------------------------------------------------------------------------------*/

//The array for the buy buttons, so that we can quickly find the cheapest thing to unlock
public GameObject[] wpnButtons;


/*------------------------------------------ Functions --------------------------------------------*/

public void LevelWeapons()
{
    // For each weapon, reads its per-level table at index level - 1 and writes the value to both
    // the static and the instance field. Each level must be at least 1 and no larger than its
    // table's length, or the lookup throws IndexOutOfRangeException. For example,
    // shieldLevelStatic 2 reads shieldRefillTimes[1]. Start calls this after loading levels, and
    // UpgradeWeapon calls it after each level change.
    shieldRefillTimeStatic = shieldRefillTimes[shieldLevelStatic - 1];
    shieldRefillTime = shieldRefillTimeStatic;

    laserStrengthStatic = laserStrengths[laserLevelStatic - 1];
    laserStrength = laserStrengthStatic;
    
    machineGunStrengthStatic = machineGunStrengths[machineGunLevelStatic - 1];
    machineGunStrength = machineGunStrengthStatic;

    flamethrowerStrengthStatic = flamethrowerStrengths[flamethrowerLevelStatic - 1];
    flamethrowerStrength = flamethrowerStrengthStatic;

    torpedoAmountStatic = torpedoAmounts[torpedoLevelStatic - 1];
    torpedoAmount = torpedoAmountStatic;

    homingAmountStatic = homingAmounts[homingLevelStatic - 1];
    homingAmount = homingAmountStatic;

    casetAmountStatic = casetAmounts[casetLevelStatic - 1];
    casetAmount = casetAmountStatic;

    splashAmountStatic = splashAmounts[splashLevelStatic - 1];
    splashAmount = splashAmountStatic;

    // The mine level sets the mine limit instead of a separate amount, overwriting the value
    // UpdateStaticVars copied from the inspector.
    mineLimitStatic = mineAmounts[mineLevelStatic - 1];
    mineLimit = mineLimitStatic;
}


//Start is called when the GUI scene loads
public void Start ()
{
    /*-------------------------- Set all the "static" vars to be consistent ------------------------*/
    UpdateStaticVars();
    /*----------------------------------------------------------------------------------------------*/

    /*-------------------------------- Initialize Prices -------------------------------------------*/
    minePriceStatic = minePrice;
    // UpdateStaticVars has already run by this point, so the static limits are in place before
    // prices and saved state are loaded.
    casetPriceStatic = casetPrice;
    homingPriceStatic = homingPrice;
    shieldPriceStatic = shieldPrice;
    laserPriceStatic = laserPrice;
    machineGunPriceStatic = machineGunPrice;
    flamethrowerPriceStatic = flamethrowerPrice;
    torpedoPriceStatic = torpedoPrice;
    splashPriceStatic = splashPrice;

    mineUpgradePriceStatic = mineUpgradePrice;
    homingUpgradePriceStatic = homingUpgradePrice;
    torpedoUpgradePriceStatic = torpedoUpgradePrice;
    casetUpgradePriceStatic = casetUpgradePrice;
    splashUpgradePriceStatic = splashUpgradePrice;
    shieldUpgradePriceStatic = shieldUpgradePrice;
    machineGunUpgradePriceStatic = machineGunUpgradePrice;
    flamethrowerUpgradePriceStatic = flamethrowerUpgradePrice;
    laserUpgradePriceStatic = laserUpgradePrice;

    mineAmmoPriceStatic = mineAmmoPrice;
    homingAmmoPriceStatic = homingAmmoPrice;
    torpedoAmmoPriceStatic = torpedoAmmoPrice;
    casetAmmoPriceStatic = casetAmmoPrice;
    splashAmmoPriceStatic = splashAmmoPrice;
    shieldAmmoPriceStatic = shieldAmmoPrice;
    machineGunAmmoPriceStatic = machineGunAmmoPrice;
    flamethrowerAmmoPriceStatic = flamethrowerAmmoPrice;
    laserAmmoPriceStatic = laserAmmoPrice;
    /*------------------------------------------------------------------------------------------*/
    
    /*-------------------------------- Initialize Battery Amounts -------------------------------*/
    homingAmmoStatic = homingAmmo;
    clusterAmmoStatic = clusterAmmo;
    torpedoAmmoStatic = torpedoAmmo;
    machineGunAmmoStatic = machineGunAmmo;
    shieldAmmoStatic = shieldAmmo;
    flamethrowerAmmoStatic = flamethrowerAmmo;
    laserAmmoStatic = laserAmmo;
    /*------------------------------------------------------------------------------------------*/

    /*-------------------------------- Initialize Actives ----------------------------------------*/
    laserUnlocked = SecuredPlayerPrefs.GetBool("laserUnlocked", false);
    // The false argument is the fallback used when no flag has been stored for that weapon.
    shieldUnlocked = SecuredPlayerPrefs.GetBool("shieldUnlocked", false);
    homingUnlocked = SecuredPlayerPrefs.GetBool("homingUnlocked", false);
    machineGunUnlocked = SecuredPlayerPrefs.GetBool("machineGunUnlocked", false);
    torpedoUnlocked = SecuredPlayerPrefs.GetBool("torpedoUnlocked", false);
    clusterUnlocked = SecuredPlayerPrefs.GetBool("clusterUnlocked", false);
    flamethrowerUnlocked = SecuredPlayerPrefs.GetBool("flamethrowerUnlocked", false);
    /*------------------------------------------------------------------------------------------*/

    /*------------------- Set Weapon parts as bought and their level   -------------------------*/
    if(SecuredPlayerPrefs.HasKey("BtMine"))
        mineBought = true;
    else
        mineBought = false;
    // Mine and Splash have no store buttons or selector colliders here, so only their bought flag
    // and level are loaded.
    if(SecuredPlayerPrefs.HasKey("LvMine"))
        mineLevelStatic = SecuredPlayerPrefs.GetInt("LvMine", 0);
    else
        mineLevelStatic = 1;

    // A bought weapon gets boughtButtonColor on its store and finish buttons, plus an enabled
    // selector collider whose scheduled icon is cleared. An unbought weapon gets
    // unboughtButtonColor and a disabled collider.
    if(SecuredPlayerPrefs.HasKey("BtHoming"))
    {
        homingBought = true;
        ColorUnequipped(homingButton);
        ColorUnequipped(homingButtonAtFinish);
        homingSelectorCollider.collider.enabled = true;
        homingSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        homingBought = false;
        ColorUnbought(homingButton);
        ColorUnbought(homingButtonAtFinish);
        homingSelectorCollider.collider.enabled = false;
    }
    // The fallback 0 is never used, because HasKey is checked first. With no key the level starts
    // at 1, the lowest value LevelWeapons can index.
    if(SecuredPlayerPrefs.HasKey("LvHoming"))
        homingLevelStatic = SecuredPlayerPrefs.GetInt("LvHoming", 0);
    else
        homingLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtMachineGun"))
    {
        machineGunBought = true;
        ColorUnequipped(machineGunButton);
        ColorUnequipped(machineGunButtonAtFinish);
        mchnGunSelectorCollider.collider.enabled = true;
        mchnGunSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        machineGunBought = false;
        ColorUnbought(machineGunButton);
        ColorUnbought(machineGunButtonAtFinish);
        mchnGunSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvMachineGun"))
        machineGunLevelStatic = SecuredPlayerPrefs.GetInt("LvMachineGun", 0);
    else
        machineGunLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtFlamethrower"))
    {
        flamethrowerBought = true;
        ColorUnequipped(flamethrowerButton);
        ColorUnequipped(flamethrowerButtonAtFinish);
        flamethrowerSelectorCollider.collider.enabled = true;
        flamethrowerSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        flamethrowerBought = false;
        ColorUnbought(flamethrowerButton);
        ColorUnbought(flamethrowerButtonAtFinish);
        flamethrowerSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvFlamethrower"))
        flamethrowerLevelStatic = SecuredPlayerPrefs.GetInt("LvFlamethrower", 0);
    else
        flamethrowerLevelStatic = 1;
       
    if(SecuredPlayerPrefs.HasKey("BtSplash"))
        splashBought = true;
    else
        splashBought = false;
    if(SecuredPlayerPrefs.HasKey("LvSplash"))
        splashLevelStatic = SecuredPlayerPrefs.GetInt("LvSplash", 0);
    else
        splashLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtCaset"))
    {
        casetBought = true;
        ColorUnequipped(casetButton);
        ColorUnequipped(casetButtonAtFinish);
        casetSelectorCollider.collider.enabled = true;
        casetSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        casetBought = false;
        ColorUnbought(casetButton);
        ColorUnbought(casetButtonAtFinish);
        casetSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvCaset"))
        casetLevelStatic = SecuredPlayerPrefs.GetInt("LvCaset", 0);
    else
        casetLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtShield"))
    {
        shieldBought = true;
        ColorUnequipped(shieldButton);
        ColorUnequipped(shieldButtonAtFinish);
        shieldSelectorCollider.collider.enabled = true;
        shieldSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        shieldBought = false;
        ColorUnbought(shieldButton);
        ColorUnbought(shieldButtonAtFinish);
        shieldSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvShield"))
        shieldLevelStatic = SecuredPlayerPrefs.GetInt("LvShield", 0);
    else
        shieldLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtTorpedo"))
    {
        torpedoBought = true;
        ColorUnequipped(torpedoButton);
        ColorUnequipped(torpedoButtonAtFinish);
        torpedoSelectorCollider.collider.enabled = true;
        torpedoSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        torpedoBought = false;
        ColorUnbought(torpedoButton);
        ColorUnbought(torpedoButtonAtFinish);
        torpedoSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvTorpedo"))
        torpedoLevelStatic = SecuredPlayerPrefs.GetInt("LvTorpedo", 0);
    else
        torpedoLevelStatic = 1;

    if(SecuredPlayerPrefs.HasKey("BtLaser"))
    {
        laserBought = true;
        ColorUnequipped(laserButton);
        ColorUnequipped(laserButtonAtFinish);
        laserSelectorCollider.collider.enabled = true;
        laserSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    }
    else
    {
        laserBought = false;
        ColorUnbought(laserButton);
        ColorUnbought(laserButtonAtFinish);
        laserSelectorCollider.collider.enabled = false;
    }
    if(SecuredPlayerPrefs.HasKey("LvLaser"))
        laserLevelStatic = SecuredPlayerPrefs.GetInt("LvLaser", 0);
    else
        laserLevelStatic = 1;
        

    // A saved remaining amount takes priority; with no key the weapon starts full. For example,
    // homingAmmo 10 and no "homingAmmoLeft" key gives homingAmmoLeft 10.
    if(SecuredPlayerPrefs.HasKey("homingAmmoLeft"))
        homingAmmoLeft = SecuredPlayerPrefs.GetFloat("homingAmmoLeft", 0f);
    else
    {
        homingAmmoLeft = 0;
        homingAmmoLeft = homingAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("clusterAmmoLeft"))
        clusterAmmoLeft = SecuredPlayerPrefs.GetFloat("clusterAmmoLeft", 0f);
    else
    {
        clusterAmmoLeft = 0;
        clusterAmmoLeft = clusterAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("torpedoAmmoLeft"))
        torpedoAmmoLeft = SecuredPlayerPrefs.GetFloat("torpedoAmmoLeft", 0f);
    else
    {
        torpedoAmmoLeft = 0;
        torpedoAmmoLeft = torpedoAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("machineGunAmmoLeft"))
        machineGunAmmoLeft = SecuredPlayerPrefs.GetFloat("machineGunAmmoLeft", 0f);
    else
    {
        machineGunAmmoLeft = 0;
        machineGunAmmoLeft = machineGunAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("shieldAmmoLeft"))
        shieldAmmoLeft = SecuredPlayerPrefs.GetFloat("shieldAmmoLeft", 0f);
    else
    {
        shieldAmmoLeft = 0;
        shieldAmmoLeft = shieldAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("flamethrowerAmmoLeft"))
        flamethrowerAmmoLeft = SecuredPlayerPrefs.GetFloat("flamethrowerAmmoLeft", 0f);
    else
    {
        flamethrowerAmmoLeft = 0;
        flamethrowerAmmoLeft = flamethrowerAmmo;
    }

    if(SecuredPlayerPrefs.HasKey("laserAmmoLeft"))
        laserAmmoLeft = SecuredPlayerPrefs.GetFloat("laserAmmoLeft", 0f);
    else
    {
        laserAmmoLeft = 0;
        laserAmmoLeft = laserAmmo;
    }
    /*----------------------------------------------------------------------------------------------*/

    if(unlockAllWpnsAtStart)
        UnlockAllWeaponsAtStart();

    //Call LevelWeapons to reflect any store-to-disk changes concerning weapon vars
    LevelWeapons();

    // Runs after LevelWeapons and after the optional unlock-all, so the instance level fields show
    // the loaded levels.
    UpdateNonStaticVars();

    // Colours each upgrade button's ticks to match its loaded level.
    UpdateTicks(casetLvlButtonTicks, casetLevelStatic);
    UpdateTicks(splashLvlButtonTicks, splashLevelStatic);
    UpdateTicks(mineLvlButtonTicks, mineLevelStatic);
    UpdateTicks(homingLvlButtonTicks, homingLevelStatic);
    UpdateTicks(laserLvlButtonTicks, laserLevelStatic);
    UpdateTicks(machineGunLvlButtonTicks, machineGunLevelStatic);
    UpdateTicks(flamethrowerLvlButtonTicks, flamethrowerLevelStatic);
    UpdateTicks(torpedoLvlButtonTicks, torpedoLevelStatic);
    UpdateTicks(shieldLvlButtonTicks, shieldLevelStatic);
}


//Actions for unlocking all weapons. Used for iteration/testing
public void UnlockAllWeaponsAtStart()
{
    //Unlock all weapons as active
    laserUnlocked = true;
    // Marks every weapon with a selector as unlocked and bought in memory, recolours its buttons
    // as Start's bought branch does, then refills ammo. Only the two flags below are written to
    // SecuredPlayerPrefs, and Save is not called here. The mine and splash bought flags are left
    // unchanged.
    shieldUnlocked = true;
    homingUnlocked = true;
    machineGunUnlocked = true;
    torpedoUnlocked = true;
    clusterUnlocked = true;
    flamethrowerUnlocked = true;

    SecuredPlayerPrefs.SetBool("weaponBought", true);
    SecuredPlayerPrefs.SetBool("tutorialHandComplete", false);
    homingBought = true;
    ColorUnequipped(homingButton);
    ColorUnequipped(homingButtonAtFinish);
    homingSelectorCollider.collider.enabled = true;
    homingSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();

    machineGunBought = true;
    ColorUnequipped(machineGunButton);
    ColorUnequipped(machineGunButtonAtFinish);
    mchnGunSelectorCollider.collider.enabled = true;
    mchnGunSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();

    flamethrowerBought = true;
    ColorUnequipped(flamethrowerButton);
    ColorUnequipped(flamethrowerButtonAtFinish);
    flamethrowerSelectorCollider.collider.enabled = true;
    flamethrowerSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    
    casetBought = true;
    ColorUnequipped(casetButton);
    ColorUnequipped(casetButtonAtFinish);
    casetSelectorCollider.collider.enabled = true;
    casetSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();

    shieldBought = true;
    ColorUnequipped(shieldButton);
    ColorUnequipped(shieldButtonAtFinish);
    shieldSelectorCollider.collider.enabled = true;
    shieldSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
        
    torpedoBought = true;
    ColorUnequipped(torpedoButton);
    ColorUnequipped(torpedoButtonAtFinish);
    torpedoSelectorCollider.collider.enabled = true;
    torpedoSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    
    laserBought = true;
    ColorUnequipped(laserButton);  
    ColorUnequipped(laserButtonAtFinish);
    laserSelectorCollider.collider.enabled = true;
    laserSelectorCollider.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();

    //Refill all weapons
    homingAmmoLeft = homingAmmo;
    // Each remaining amount is set to capacity in memory only, without a SetFloat call.
    clusterAmmoLeft = clusterAmmo;
    torpedoAmmoLeft = torpedoAmmo;
    machineGunAmmoLeft = machineGunAmmo;
    shieldAmmoLeft = shieldAmmo;
    flamethrowerAmmoLeft = flamethrowerAmmo;
    laserAmmoLeft = laserAmmo;
}

/// <summary>
/// Runs only when started as a coroutine, and does nothing unless the shield is unlocked. It zeroes
/// the shield ammo, shows the jammed icon and redraws the bars. After a 1.5 second WaitForSeconds,
/// which follows scaled game time, it asks GUI_Control to show the out-of-ammo message for
/// "Shield"; that request is made even if ReleaseShield ran during the wait.
/// </summary>
public IEnumerator JamShield()
{
    if(shieldUnlocked)
    {
        // Only the first jam records the real ammo, so a repeated jam keeps the amount from before
        // the shield was emptied.
        if(!shieldJammed)   
            shieldAmmoWas = shieldAmmoLeft;
        shieldJammed = true;
        shieldJammedIcon.SetActive(true);
        shieldAmmoLeft = 0;
        UpdateAmmoBars();

        yield return new WaitForSeconds(1.5f);

        // GameObject.Find searches by name on each call, and an object named GUI_Control must
        // exist for GetComponent to be reached.
        GameObject.Find("GUI_Control").GetComponent<GUI_Control>().DisplayOutOfAmmo("Shield");
    }
}

/// <summary>
/// Hides the jammed icon and sets the shield ammo back to shieldAmmoWas, the value recorded by the
/// first JamShield call. Like JamShield, it does nothing unless the shield is unlocked.
/// </summary>
public void ReleaseShield()
{
    if(shieldUnlocked)
    {
        shieldJammed = false;
        shieldJammedIcon.SetActive(false);
        shieldAmmoLeft = shieldAmmoWas;
        UpdateAmmoBars();
    }
}
/*-------------------------------- Buy / Upgrade Functions -------------------------------------------*/
//Updates the gui ammo bars
public void UpdateAmmoBars()
{
    // Asks every weapon button in all three sets, 21 in total, to redraw its ammo bar. JamShield,
    // ReleaseShield and RefillWeapon call this after changing remaining ammo.
    casetButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    homingButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    laserButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    machineGunButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    flamethrowerButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    torpedoButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    shieldButton.GetComponent<GUI_WpnButton>().UpdateAmmoBar();

    casetButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    homingButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    laserButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    machineGunButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    flamethrowerButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    torpedoButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    shieldButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateAmmoBar();

    casetButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    homingButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    laserButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    machineGunButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    flamethrowerButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    torpedoButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
    shieldButtonInGame.GetComponent<GUI_WpnButton>().UpdateAmmoBar();
}

//Changes the weapon icons at certain moments in the game
public void UpdateWpnIcons(string wpn)
{
    // Matches display names such as "Homing Missile" or "Cluster Bomb" and calls
    // SetWeaponIcon(true) on that weapon's three buttons. "All" does this for all seven weapons;
    // any other string, including "Mine" or "Splash", changes nothing.
    switch(wpn)
    {
    case "Homing Missile":
        homingButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        homingButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        homingButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Cluster Bomb":
        casetButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        casetButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        casetButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Torpedo":
        torpedoButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        torpedoButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        torpedoButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Machine Gun":
        machineGunButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        machineGunButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        machineGunButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Shield":
        shieldButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);   
        shieldButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        shieldButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Flamethrower":
        flamethrowerButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);   
        flamethrowerButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        flamethrowerButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "Laser":
        laserButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);   
        laserButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        laserButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    case "All":
        homingButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        homingButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        homingButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        casetButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        casetButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        casetButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        torpedoButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        torpedoButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        torpedoButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        machineGunButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        machineGunButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        machineGunButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        shieldButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        shieldButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        shieldButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        flamethrowerButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);   
        flamethrowerButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        flamethrowerButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);

        laserButton.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);   
        laserButtonAtFinish.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        laserButtonInGame.GetComponent<GUI_WpnButton>().SetWeaponIcon(true);
        break;
    default:
        break;
    }
}

/*------------------------------------ Weapon Level Functions --------------------------------------*/
public void UpdateTicks(GameObject[] ticks, int toLevel)
{
    // Counts ticks from 1, so tick n takes equippedButtonColor when n <= toLevel and
    // boughtButtonColor otherwise. For example, four ticks with toLevel 2 light ticks 1 and 2 and
    // leave ticks 3 and 4 in the bought colour. A level above the tick count lights them all, and
    // zero lights none.
    int tickNo = 0;
    foreach(GameObject tick in ticks)
    {
        tickNo++;
        if(tickNo <= toLevel)
            tick.GetComponent<UIWidget>().color = equippedButtonColor;
        else
            tick.GetComponent<UIWidget>().color = boughtButtonColor;
    }
}

/*--------------------------------------- Static vars functions ------------------------------------*/
public void UpdateStaticVars()
{
    // Copies the inspector limits and refill time into the statics. Because Start calls this
    // first, LevelWeapons later overwrites mineLimitStatic and shieldRefillTimeStatic with
    // level-based values. Calling it again at runtime would reset any limits raised by
    // SetBulletLimit.
    defaultLimitStatic = defaultLimit;
    casetLimitStatic = casetLimit;
    splashLimitStatic = splashLimit;
    mineLimitStatic = mineLimit;
    homingLimitStatic = homingLimit;
    laserLimitStatic = laserLimit;
    mchnGunLimitStatic = mchnGunLimit;
    flamethrowerLimitStatic = flamethrowerLimit;
    torpedoLimitStatic = torpedoLimit;
    shieldLimitStatic = shieldLimit;
    shieldRefillTimeStatic = shieldRefillTime;
}

public void UpdateNonStaticVars()
{
    // Copies all nine levels from static to instance. UpgradeWeapon calls this after each level
    // change.
    mineLevel = mineLevelStatic;
    homingLevel = homingLevelStatic;
    casetLevel = casetLevelStatic;
    splashLevel = splashLevelStatic;
    torpedoLevel = torpedoLevelStatic;
    machineGunLevel = machineGunLevelStatic;
    shieldLevel = shieldLevelStatic;
    flamethrowerLevel = flamethrowerLevelStatic;
    laserLevel = laserLevelStatic;
}

/// <summary>
/// Records a purchase. It sets the bought flag and writes the "Bt" key with value 1, which Start
/// only checks for presence. For the seven weapons that have selectors, it also recolours the store
/// and finish buttons and sends a "Bought" message to _GamePlay with the missions-finished count.
/// It then saves and updates the single-weapon panel. Unknown names skip the switch but still save
/// and update the panel.
/// </summary>
public void UnlockWeapon(string boughtWeapon)
{
    GameObject wpnSelector = null;
    switch(boughtWeapon)
    {
    // Mine and Splash leave wpnSelector null: they have no selector collider to unschedule or
    // enable after the switch.
    case "Mine":
        mineBought = true;
        SecuredPlayerPrefs.SetInt("BtMine", 1);
        break;
    case "Homing Missile":
        homingBought = true;
        SecuredPlayerPrefs.SetInt("BtHoming", 1);
        ColorUnequipped(homingButton);
        ColorUnequipped(homingButtonAtFinish);
        wpnSelector = homingSelectorCollider;
        // DontRequireReceiver means no error is raised if nothing on _GamePlay handles the
        // message, but the _GamePlay object itself must exist for Find to return it.
        GameObject.Find("_GamePlay").SendMessage("BoughtHoming", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Cluster Bomb":
        casetBought = true;
        SecuredPlayerPrefs.SetInt("BtCaset", 1);
        ColorUnequipped(casetButton);
        ColorUnequipped(casetButtonAtFinish);
        wpnSelector = casetSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtCluster", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Splash":
        splashBought = true;
        SecuredPlayerPrefs.SetInt("BtSplash", 1);
        break;
    case "Torpedo":
        torpedoBought = true;
        SecuredPlayerPrefs.SetInt("BtTorpedo", 1);
        ColorUnequipped(torpedoButton);
        ColorUnequipped(torpedoButtonAtFinish);
        wpnSelector = torpedoSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtTorpedo", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Machine Gun":
        machineGunBought = true;
        SecuredPlayerPrefs.SetInt("BtMachineGun", 1);
        ColorUnequipped(machineGunButton);
        ColorUnequipped(machineGunButtonAtFinish);
        wpnSelector = mchnGunSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtMGun", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Shield":
        shieldBought = true;
        SecuredPlayerPrefs.SetInt("BtShield", 1);
        ColorUnequipped(shieldButton);
        ColorUnequipped(shieldButtonAtFinish);
        wpnSelector = shieldSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtShield", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Flamethrower":
        flamethrowerBought = true;
        SecuredPlayerPrefs.SetInt("BtFlamethrower", 1);
        ColorUnequipped(flamethrowerButton);
        ColorUnequipped(flamethrowerButtonAtFinish);
        wpnSelector = flamethrowerSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtFthrower", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    case "Laser":
        laserBought = true;
        SecuredPlayerPrefs.SetInt("BtLaser", 1);
        ColorUnequipped(laserButton);
        ColorUnequipped(laserButtonAtFinish);
        wpnSelector = laserSelectorCollider;
        GameObject.Find("_GamePlay").SendMessage("BoughtLaser", MissionManager.stats[(int)Stat.missionsFinished], SendMessageOptions.DontRequireReceiver);
        break;
    default:
        break;
    }
    // A single Save after the switch commits whichever "Bt" key was written inside it.
    SecuredPlayerPrefs.Save();

    // The panel is reached through a fixed hierarchy path. If any object along it is renamed, Find
    // returns null and the following lines throw NullReferenceException.
    GameObject navHudAnchor = GameObject.Find("UI Root (2D)");
    Transform navHudBtnCont = navHudAnchor.transform.Find("NGUI_Camera/Anchor_Central/Container_Weapons/Panel_SingleWpnMenu");
    
    GameObject whiteSprite = navHudBtnCont.Find("Bkgnd_WpnIcon/Background").gameObject;
    GameObject buyButton = navHudBtnCont.Find("Btn_WpnBuy").gameObject;
    GameObject refillButton = navHudBtnCont.Find("Btn_WpnRefill").gameObject;
    GameObject ammoBar = navHudBtnCont.Find("Bar_Ammo").gameObject;
    GameObject tutorialText = navHudBtnCont.Find("Bkgnd_WpnTutorial").gameObject;

    // Sets the panel's ammo bar foreground to full and recolours the icon background and tutorial
    // text.
    ammoBar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().fillAmount = 1;
    
    whiteSprite.GetComponent<UIWidget>().color = boughtButtonColor;
    tutorialText.GetComponent<UIWidget>().color = Color.white;

    // For weapons that set wpnSelector, the icon is unscheduled before the collider is enabled;
    // Mine and Splash skip both steps.
    if(wpnSelector != null)
        wpnSelector.GetComponent<GUI_WeaponSelector>().UnscheduleMyIcon();
    // Swaps the buy button for the ammo bar and refill button now that the weapon is owned.
    buyButton.SetActive(false);
    ammoBar.SetActive(true);
    refillButton.SetActive(true);

    if(wpnSelector != null)
        wpnSelector.collider.enabled = true;
    // Sets the icons on all seven weapons' buttons, not only the one just bought.
    UpdateWpnIcons("All");
}

/// <summary>
/// Sets remaining ammo back to capacity for one named weapon, or for all seven with "All Weapons",
/// writing each value to SecuredPlayerPrefs. "Mine" and "Splash" change nothing but still reach the
/// panel update below. Only homing, cluster and torpedo also pass remaining ammo and capacity to
/// GUI_Control.ChangeAmmoBar.
/// </summary>
public void RefillWeapon(string refillWeapon)
{
    switch(refillWeapon)
    {
    case "All Weapons":
        homingAmmoLeft = homingAmmo;
        SecuredPlayerPrefs.SetFloat("homingAmmoLeft", homingAmmoLeft);

        clusterAmmoLeft = clusterAmmo;
        SecuredPlayerPrefs.SetFloat("clusterAmmoLeft", clusterAmmoLeft);
   
        torpedoAmmoLeft = torpedoAmmo;
        SecuredPlayerPrefs.SetFloat("torpedoAmmoLeft", torpedoAmmoLeft);

        machineGunAmmoLeft = machineGunAmmo;
        SecuredPlayerPrefs.SetFloat("machineGunAmmoLeft", machineGunAmmoLeft);

        shieldAmmoLeft = shieldAmmo;
        SecuredPlayerPrefs.SetFloat("shieldAmmoLeft", shieldAmmoLeft);

        flamethrowerAmmoLeft = flamethrowerAmmo;
        SecuredPlayerPrefs.SetFloat("flamethrowerAmmoLeft", flamethrowerAmmoLeft);

        laserAmmoLeft = laserAmmo;
        SecuredPlayerPrefs.SetFloat("laserAmmoLeft", laserAmmoLeft);
        break;
    case "Mine":
        break;
    case "Homing Missile":
        homingAmmoLeft = homingAmmo;
        SecuredPlayerPrefs.SetFloat("homingAmmoLeft", homingAmmoLeft);
        GameObject.Find("GUI_Control").GetComponent<GUI_Control>().ChangeAmmoBar(homingAmmoLeft, homingAmmo);
        break;
    case "Cluster Bomb":
        clusterAmmoLeft = clusterAmmo;
        SecuredPlayerPrefs.SetFloat("clusterAmmoLeft", clusterAmmoLeft);
        GameObject.Find("GUI_Control").GetComponent<GUI_Control>().ChangeAmmoBar(clusterAmmoLeft, clusterAmmo);
        break;
    case "Splash":
        break;
    case "Torpedo":
        torpedoAmmoLeft = torpedoAmmo;
        SecuredPlayerPrefs.SetFloat("torpedoAmmoLeft", torpedoAmmoLeft);
        GameObject.Find("GUI_Control").GetComponent<GUI_Control>().ChangeAmmoBar(torpedoAmmoLeft, torpedoAmmo);
        break;
    case "Machine Gun":
        machineGunAmmoLeft = machineGunAmmo;
        SecuredPlayerPrefs.SetFloat("machineGunAmmoLeft", machineGunAmmoLeft);
        break;
    case "Shield":
        shieldAmmoLeft = shieldAmmo;
        SecuredPlayerPrefs.SetFloat("shieldAmmoLeft", shieldAmmoLeft);
        break;
    case "Flamethrower":
        flamethrowerAmmoLeft = flamethrowerAmmo;
        SecuredPlayerPrefs.SetFloat("flamethrowerAmmoLeft", flamethrowerAmmoLeft);
        break;
    case "Laser":
        laserAmmoLeft = laserAmmo;
        SecuredPlayerPrefs.SetFloat("laserAmmoLeft", laserAmmoLeft);
        break;
    default:
        break;
    }

    GameObject navHudAnchor = GameObject.Find("UI Root (2D)");
    Transform navHudBtnCont = navHudAnchor.transform.Find("NGUI_Camera/Anchor_Central/Container_Weapons/Panel_SingleWpnMenu");
    
    GameObject ammoBar = navHudBtnCont.Find("Bar_Ammo").gameObject;
    GameObject whiteSprite = navHudBtnCont.Find("Bkgnd_WpnIcon/Background").gameObject;
    // For a single weapon, the background sprite becomes "atlas_wpn_" plus the given name; for
    // example, "Laser" gives "atlas_wpn_Laser". The atlas must hold a sprite with exactly that
    // name.
    if(refillWeapon != "All Weapons")
        whiteSprite.GetComponent<UISprite>().spriteName = "atlas_wpn_" + refillWeapon;
    
    // The panel bar is set full on every call, including names that refilled nothing.
    ammoBar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().fillAmount = 1;
    
    // Saves once, after all the SetFloat calls, then redraws every ammo bar.
    SecuredPlayerPrefs.Save();
    UpdateAmmoBars();
}

//Increases the bullet limits
public void SetBulletLimit(int limitAdd)
{
    // Adds limitAdd to the default, cluster and torpedo limits only; for example,
    // defaultLimitStatic 3 with limitAdd 2 becomes 5. Nothing clamps the result, so a negative
    // value lowers the limits. The Cannon on the object named Player is then told to redraw its
    // bullet icons.
    defaultLimitStatic = defaultLimitStatic + limitAdd;
    casetLimitStatic = casetLimitStatic + limitAdd;
    torpedoLimitStatic = torpedoLimitStatic + limitAdd;
    GameObject.Find("Player").GetComponent<Cannon>().SetBulletIcons();
}

/// <summary>
/// Raises the named weapon's level by one, stores it under its "Lv" key, syncs the instance levels
/// and recolours the ticks. It then saves and calls LevelWeapons so strengths, amounts and the mine
/// limit follow the new level. Nothing here caps the level, so upgrades must stop at the length of
/// the matching table or LevelWeapons throws. Unknown names still save and rerun LevelWeapons.
/// </summary>
public void UpgradeWeapon(string upgradeWeapon)
{
    switch(upgradeWeapon)
    {
    case "Mine":
        mineLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvMine", mineLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(mineLvlButtonTicks, mineLevelStatic);
        break;
    case "Homing Missile":
        homingLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvHoming", homingLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(homingLvlButtonTicks, homingLevelStatic);
        break;
    case "Cluster Bomb":
        casetLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvCaset", casetLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(casetLvlButtonTicks, casetLevelStatic);
        break;
    case "Splash":
        splashLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvSplash", splashLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(splashLvlButtonTicks, splashLevelStatic);
        break;
    case "Torpedo":
        torpedoLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvTorpedo", torpedoLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(torpedoLvlButtonTicks, torpedoLevelStatic);
        break;
    case "Machine Gun":
        machineGunLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvMachineGun", machineGunLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(machineGunLvlButtonTicks, machineGunLevelStatic);
        break;
    case "Shield":
        shieldLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvShield", shieldLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(shieldLvlButtonTicks, shieldLevelStatic);
        break;
    case "Flamethrower":
        flamethrowerLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvFlamethrower", flamethrowerLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(flamethrowerLvlButtonTicks, flamethrowerLevelStatic);
        break;
    case "Laser":
        laserLevelStatic += 1;
        SecuredPlayerPrefs.SetInt("LvLaser", laserLevelStatic);
        UpdateNonStaticVars();
        UpdateTicks(laserLvlButtonTicks, laserLevelStatic);
        break;
    default:
        break;
    }
    // Save comes before LevelWeapons, so the new level is stored even if the table lookup fails.
    SecuredPlayerPrefs.Save();
    LevelWeapons();
}

/*-------------------------------------- Weapon Label Functions --------------------------------------*/
//Update all the button labels for their buttons at the finish screen.
public void UpdateWpnLabels()
{
    // Refreshes the labels on the finish-screen buttons only; CheckNextUnlock calls this after
    // marking the next unlock.
    casetButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    homingButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    laserButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    machineGunButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    flamethrowerButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    torpedoButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
    shieldButtonAtFinish.GetComponent<GUI_WpnButton>().UpdateLabel();
}


//Functions for when a button is added to the store
public void ColorUnequipped(GameObject unequippedButton)
{	
    // Sets the default, hover, pressed and disabled colours all to boughtButtonColor so the button
    // looks the same in every state, then calls UpdateColor to apply them. The object needs both a
    // UIButtonColor and a UIButton component.
    unequippedButton.GetComponent<UIButtonColor>().defaultColor = boughtButtonColor;
    unequippedButton.GetComponent<UIButtonColor>().hover = boughtButtonColor;
    unequippedButton.GetComponent<UIButtonColor>().pressed = boughtButtonColor;
    unequippedButton.GetComponent<UIButton>().disabledColor = boughtButtonColor;
    unequippedButton.GetComponent<UIButton>().UpdateColor(true, true);
}

/// <summary>
/// Mirrors ColorUnequipped, using unboughtButtonColor for all four states.
/// </summary>
public void ColorUnbought(GameObject unboughtButton)
{	
    unboughtButton.GetComponent<UIButtonColor>().defaultColor = unboughtButtonColor;
    unboughtButton.GetComponent<UIButtonColor>().hover = unboughtButtonColor;
    unboughtButton.GetComponent<UIButtonColor>().pressed = unboughtButtonColor;
    unboughtButton.GetComponent<UIButton>().disabledColor = unboughtButtonColor;
    unboughtButton.GetComponent<UIButton>().UpdateColor(true, true);
}

//Update the vars on all weapon buttons
public void CheckNextUnlock()
{
    // NextUnlock first clears every next flag, so at most one button ends up marked. When every
    // button is unlocked, none is marked. The finish-screen labels are refreshed after the flag is
    // set.
    GameObject cheapest = null;
    
    cheapest = NextUnlock();    

    // NextUnlock returns null when no locked button is found, so the flag is only set when a
    // locked button was returned.
    if(cheapest != null)
        cheapest.GetComponent<GUI_WpnButton>().next = true;

    UpdateWpnLabels();
}

//Find the next cheapest unlock
public GameObject NextUnlock()
{
    // Clears every button's next flag, then walks wpnButtons in order, calling UpdateVars on each
    // and returning the first whose unlocked flag is false. The result is the cheapest only if the
    // array is ordered by price. Buttons after the returned one are not refreshed.
    foreach(GameObject wpnButton in wpnButtons)
        wpnButton.GetComponent<GUI_WpnButton>().next = false;

    foreach(GameObject wpnButton in wpnButtons)
    {
        wpnButton.GetComponent<GUI_WpnButton>().UpdateVars();
        if(!wpnButton.GetComponent<GUI_WpnButton>().unlocked)
            return wpnButton;
    }
    // Reached when every button is unlocked or the array is empty.
    return null;
}
}
