/*
 * Chooses one of three resolution tiers from the screen height and loads that tier's textures,
 * then puts them into the shared materials and fills static fields that other code reads. It also
 * points the reference UI atlas and fonts at prefabs of the same tier. Awake must finish before
 * Start, which hands the loaded atlas to the weapon icon and the loaded image to the background.
 * Start then waits four frames and unloads assets that nothing references any more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AtlasManager : MonoBehaviour {

/// <summary>
/// A screen height at or above this but below HDresLimit takes the SD set; anything lower takes the
/// LD set.
/// </summary>
public int SDresLimit=640;
/// <summary>
/// A screen height at or above this takes the HD set; with the defaults, 1080 loads HD, 720 loads
/// SD and 480 loads LD.
/// </summary>
public int HDresLimit=1080;
public Material atlasedEnemiesMat;
public Material atlasedP2ShipsMat;
public Material atlasedSubmarine_01;
public Material atlasedSubmarine_02;
public Material underwaterSubmarine_01;
public Material underwaterSubmarine_02;
public Material waterMat;
public Material coastSplashMat;
public Material coastMat;
public Material playerMat;
public Material boss_01_Mat;
public Material boss_02_Mat;
public Material boss_03_Mat;
public Material bossHangars_03_Mat;
public Material crateMat;
public Material docksMat;
public Material minesMat;
/// <summary>
/// Static, so other code reads the tutorial images without a reference to this component; Awake
/// clears it and refills it in a fixed order.
/// </summary>
public static List<Texture2D> wpnTuts=new List<Texture2D>();
public GameObject background;
public GameObject wpnIcon;
/// <summary>
/// Awake sets its replacement to the UIAtlas on the loaded prefab, so whatever draws from this
/// atlas draws from the chosen tier.
/// </summary>
public UIAtlas ReferenceAtlas;
public string LDAtlasName;
public string SDAtlasName;
public string HDAtlasName;
/// <summary>
/// Paired by index with fontAtlasNames, so entry i gets the font loaded from name i; this array
/// must be at least as long as the names array.
/// </summary>
public UIFont[] fontReferenceAtlases;
public string[] fontAtlasNames;
/// <summary>
/// The atlas prefab loaded in Awake and read again in Start.
/// </summary>
private GameObject ReplacementAtlas;
/// <summary>
/// Filled in the same order as fontAtlasNames, so index i matches fontReferenceAtlases[i]; Awake
/// appends to it without clearing it.
/// </summary>
private List<GameObject> FontReplacementAtlas=new List<GameObject>();
/// <summary>
/// Loaded in Awake and only applied to the background in Start.
/// </summary>
private Texture2D backgroundImage;
/// <summary>
/// Static and set in every tier, so other code can read it after Awake.
/// </summary>
public static Texture2D winTexture;
public static Texture2D loseTexture;
public static List<Texture2D> rankTextures=new List<Texture2D>();
/// <summary>
/// Every branch of Awake overwrites this, and only the HD tier picks a different file.
/// </summary>
public static string newsLink="http://game-news.example/news/droid/DroidNewsSD.txt";
/// <summary>
/// Runs in Awake so the shared materials and UI atlases are swapped before any Start reads them.
/// The static lists are filled anew, with seven tutorial and four rank textures.
/// </summary>
public void Awake ()
{
	// Read once, so the tier stays fixed for this component; a later change of resolution does not
	// reload anything.
	int screenHeight=Screen.height;
	// Resources.Load returns null when nothing is found, and the as cast gives null for an asset
	// of another type, so a local can stay null and that null is then written into the material.
	Texture2D enemiesAtlas=null;
	Texture2D p2shipsAtlas=null;
	Texture2D submarine_01Atlas=null;
	Texture2D submarine_02Atlas=null;
	Texture2D submarineUnderwater_01=null;
	Texture2D submarineUnderwater_02=null;
	Texture2D waterBackground=null;
	Texture2D coastSplash=null;
	Texture2D player_Atlas=null;
	Texture2D boss_01_Atlas=null;
	Texture2D boss_02_Atlas=null;
	Texture2D boss_03_Atlas=null;
	Texture2D crateAtlas=null;
	Texture2D docksAtlas=null;
	Texture2D minesAtlas=null;
	Texture2D homingTut=null;
	Texture2D torpedoTut=null;
	Texture2D clusterTut=null;
	Texture2D shieldTut=null;
	Texture2D machinegunTut=null;
	Texture2D flamethrowTut=null;
	Texture2D laserTut=null;
	Texture2D rank_01Image=null;
	Texture2D rank_02Image=null;
	Texture2D rank_03Image=null;
	Texture2D rank_04Image=null;
	// Tiers are checked from the top down, so a height of 1080 matches here and never reaches the
	// SD check.
	if(screenHeight>=HDresLimit){
			newsLink="http://game-news.example/news/droid/DroidNewsHD.txt";
		enemiesAtlas=Resources.Load("enemy_ships_atlas_HD") as Texture2D;

		p2shipsAtlas=Resources.Load("p2_ships_atlas_HD")  as Texture2D;	

		submarine_01Atlas=Resources.Load("submarine_frames_01_HD")  as Texture2D;

		submarine_02Atlas=Resources.Load("submarine_frames_02_HD")  as Texture2D;
		
		submarineUnderwater_01=Resources.Load("submarine_underwater_01_HD")  as Texture2D;

		submarineUnderwater_02=Resources.Load("submarine_underwater_02_HD") as Texture2D;
		
		waterBackground=Resources.Load("water_background_HD") as Texture2D;
		
		coastSplash=Resources.Load("water_coast_splash_HD")  as Texture2D;
		
		player_Atlas=Resources.Load("player_atlas_HD")  as Texture2D;
		
		boss_01_Atlas=Resources.Load("Enemy_boss01_HD")  as Texture2D;
		
		boss_02_Atlas=Resources.Load("Enemy_boss02_HD")  as Texture2D;
		
		boss_03_Atlas=Resources.Load("Enemy_boss03_HD")  as Texture2D;
		
		crateAtlas=Resources.Load("crate_float_frames_empty_HD") as Texture2D;
		
		docksAtlas=Resources.Load("costal_docks_HD") as Texture2D;
		
		minesAtlas=Resources.Load("player_mine_HD") as Texture2D;
		
		homingTut=Resources.Load("how_to_homing_HD") as Texture2D;
				
		torpedoTut=Resources.Load("how_to_topedo_HD") as Texture2D;
		
		clusterTut=Resources.Load("how_to_cluster_HD") as Texture2D;
		
		shieldTut=Resources.Load("how_to_shield_HD") as Texture2D;
		
		machinegunTut=Resources.Load("how_to_machinegun_HD") as Texture2D;
				
		flamethrowTut=Resources.Load("how_to_flamethrow_HD") as Texture2D;

		laserTut=Resources.Load("how_to_laser_HD") as Texture2D;
	
		rank_01Image=Resources.Load("rank_01_HD") as Texture2D;
	
		rank_02Image=Resources.Load("rank_02_HD") as Texture2D;
	
		rank_03Image=Resources.Load("rank_03_HD") as Texture2D;
	
		rank_04Image=Resources.Load("rank_04_HD") as Texture2D;
	
		backgroundImage=Resources.Load("background_art_HD") as Texture2D;
		
		winTexture=Resources.Load("winner_texture_HD") as Texture2D;
		
		loseTexture=Resources.Load("loser_texture_HD") as Texture2D;
	
		// HDAtlasName names a prefab, and its UIAtlas component is read below and again in Start.
		ReplacementAtlas=Resources.Load(HDAtlasName) as GameObject;
		// Each font name gets the tier suffix appended; for a name "Title", this loop loads
		// "Title_HD".
		for(int i=0; i<fontAtlasNames.Length;i++){
			FontReplacementAtlas.Add(Resources.Load(fontAtlasNames[i]+"_HD") as GameObject);
		}
	}else if(screenHeight>=SDresLimit){
		newsLink="http://game-news.example/news/droid/DroidNewsSD.txt";
	enemiesAtlas=Resources.Load("enemy_ships_atlas_SD") as Texture2D;

		p2shipsAtlas=Resources.Load("p2_ships_atlas_SD")  as Texture2D;	

		submarine_01Atlas=Resources.Load("submarine_frames_01_SD")  as Texture2D;

		submarine_02Atlas=Resources.Load("submarine_frames_02_SD")  as Texture2D;
		
		submarineUnderwater_01=Resources.Load("submarine_underwater_01_SD")  as Texture2D;

		submarineUnderwater_02=Resources.Load("submarine_underwater_02_SD")  as Texture2D;
		
		waterBackground=Resources.Load("water_background_SD")  as Texture2D;
		
		coastSplash=Resources.Load("water_coast_splash_SD")  as Texture2D;
		
		player_Atlas=Resources.Load("player_atlas_SD")  as Texture2D;
		
		boss_01_Atlas=Resources.Load("Enemy_boss01_SD")  as Texture2D;
		
		boss_02_Atlas=Resources.Load("Enemy_boss02_SD")  as Texture2D;
		
		boss_03_Atlas=Resources.Load("Enemy_boss03_SD")  as Texture2D;
		
		crateAtlas=Resources.Load("crate_float_frames_empty_SD") as Texture2D;
		
		docksAtlas=Resources.Load("costal_docks_SD") as Texture2D;
		
		minesAtlas=Resources.Load("player_mine_SD") as Texture2D;
		
		homingTut=Resources.Load("how_to_homing_HD") as Texture2D;
		
		torpedoTut=Resources.Load("how_to_topedo_HD") as Texture2D;
		
		clusterTut=Resources.Load("how_to_cluster_HD") as Texture2D;
		
		shieldTut=Resources.Load("how_to_shield_HD") as Texture2D;
		
		machinegunTut=Resources.Load("how_to_machinegun_HD") as Texture2D;
		
		flamethrowTut=Resources.Load("how_to_flamethrow_HD") as Texture2D;
		
		laserTut=Resources.Load("how_to_laser_HD") as Texture2D;
		
		rank_01Image=Resources.Load("rank_01_SD") as Texture2D;
		
		rank_02Image=Resources.Load("rank_02_SD") as Texture2D;
		
		rank_03Image=Resources.Load("rank_03_SD") as Texture2D;
		
		rank_04Image=Resources.Load("rank_04_SD") as Texture2D;
		
		backgroundImage=Resources.Load("background_art_SD") as Texture2D;
		
		winTexture=Resources.Load("winner_texture_SD") as Texture2D;
		
		loseTexture=Resources.Load("loser_texture_SD") as Texture2D;
		ReplacementAtlas=Resources.Load(SDAtlasName) as GameObject;
		for(int i=0; i<fontAtlasNames.Length;i++){
			FontReplacementAtlas.Add(Resources.Load(fontAtlasNames[i]+"_SD") as GameObject);
		}
	}else{
		newsLink="http://game-news.example/news/droid/DroidNewsSD.txt";
		enemiesAtlas=Resources.Load("enemy_ships_atlas_LD") as Texture2D;
		p2shipsAtlas=Resources.Load("p2_ships_atlas_LD")  as Texture2D;	
		submarine_01Atlas=Resources.Load("submarine_frames_01_LD")  as Texture2D;
		submarine_02Atlas=Resources.Load("submarine_frames_02_LD")  as Texture2D;
		
		submarineUnderwater_01=Resources.Load("submarine_underwater_01_LD")  as Texture2D;
		submarineUnderwater_02=Resources.Load("submarine_underwater_02_LD")  as Texture2D;
		
		waterBackground=Resources.Load("water_background_LD")  as Texture2D;
		
		coastSplash=Resources.Load("water_coast_splash_LD")  as Texture2D;
		
		player_Atlas=Resources.Load("player_atlas_LD")  as Texture2D;
		
		boss_01_Atlas=Resources.Load("Enemy_boss01_LD")  as Texture2D;
		boss_02_Atlas=Resources.Load("Enemy_boss02_LD")  as Texture2D;
		
		boss_03_Atlas=Resources.Load("Enemy_boss03_LD")  as Texture2D;
		
		crateAtlas=Resources.Load("crate_float_frames_empty_LD") as Texture2D;
		
		docksAtlas=Resources.Load("costal_docks_LD") as Texture2D;
		
		minesAtlas=Resources.Load("player_mine_LD") as Texture2D;
		
		homingTut=Resources.Load("how_to_homing_LD") as Texture2D;
		
		torpedoTut=Resources.Load("how_to_topedo_LD") as Texture2D;
		
		clusterTut=Resources.Load("how_to_cluster_LD") as Texture2D;
		
		shieldTut=Resources.Load("how_to_shield_LD") as Texture2D;
		
		machinegunTut=Resources.Load("how_to_machinegun_LD")as Texture2D;

		flamethrowTut=Resources.Load("how_to_flamethrow_LD") as Texture2D;
		
		laserTut=Resources.Load("how_to_laser_LD") as Texture2D;
		
		rank_01Image=Resources.Load("rank_01_LD") as Texture2D;
		
		rank_02Image=Resources.Load("rank_02_LD") as Texture2D;
		
		rank_03Image=Resources.Load("rank_03_LD") as Texture2D;
		
		rank_04Image=Resources.Load("rank_04_LD") as Texture2D;
		
		backgroundImage=Resources.Load("background_art_LD") as Texture2D;
		
		winTexture=Resources.Load("winner_texture_LD") as Texture2D;
		
		loseTexture=Resources.Load("loser_texture_LD") as Texture2D;
		
		ReplacementAtlas=Resources.Load(LDAtlasName) as GameObject;
		for(int i=0; i<fontAtlasNames.Length;i++){
			FontReplacementAtlas.Add(Resources.Load(fontAtlasNames[i]+"_SD") as GameObject);
		}
	}
		
			// These materials are shared assets, so each assignment changes every renderer that
			// uses the material, not just one object.
			atlasedEnemiesMat.mainTexture=enemiesAtlas;
			atlasedP2ShipsMat.mainTexture=p2shipsAtlas;
			atlasedSubmarine_01.mainTexture=submarine_01Atlas;
			atlasedSubmarine_02.mainTexture=submarine_02Atlas;
			// The underwater and water materials take their texture through named shader
			// properties rather than mainTexture, so their shaders must expose these names.
			underwaterSubmarine_01.SetTexture("_Emi1",submarineUnderwater_01);
			underwaterSubmarine_02.SetTexture("_Emi1",submarineUnderwater_02);
			waterMat.SetTexture("_Background",waterBackground);
			coastSplashMat.mainTexture=coastSplash;
			// The coast and the player both draw from the player atlas.
			coastMat.mainTexture=player_Atlas;
			playerMat.mainTexture=player_Atlas;
			boss_01_Mat.mainTexture=boss_01_Atlas;
			boss_02_Mat.mainTexture=boss_02_Atlas;
			boss_03_Mat.mainTexture=boss_03_Atlas;
			// The boss 3 hangars share the boss 3 atlas.
			bossHangars_03_Mat.mainTexture=boss_03_Atlas;
			crateMat.mainTexture=crateAtlas;
			docksMat.mainTexture=docksAtlas;
			minesMat.mainTexture=minesAtlas;
			// The order here fixes the list index used to look up each weapon tutorial, from
			// homing at 0 to laser at 6. The lists are static, so a second Awake starts them over.
			wpnTuts.Clear();
			// Both lists are static, so without these clears a second Awake would append a second
			// set and shift nothing but grow the lists.
			rankTextures.Clear();
			wpnTuts.Add(homingTut);
			wpnTuts.Add(torpedoTut);
			wpnTuts.Add(clusterTut);
			wpnTuts.Add(shieldTut);
			wpnTuts.Add(machinegunTut);
			wpnTuts.Add(flamethrowTut);
			wpnTuts.Add(laserTut);
			rankTextures.Add(rank_01Image);
			rankTextures.Add(rank_02Image);
			rankTextures.Add(rank_03Image);
			rankTextures.Add(rank_04Image);
			// Needs the atlas prefab to have loaded: with a null ReplacementAtlas this call
			// throws, and the font replacements below are never set.
			ReferenceAtlas.replacement=ReplacementAtlas.GetComponent(typeof(UIAtlas)) as UIAtlas;
			for(int i=0;i<fontAtlasNames.Length;i++){
				// FontReplacementAtlas[i] was loaded from fontAtlasNames[i], so each reference
				// font gets the font of its own name at this tier.
				fontReferenceAtlases[i].replacement=FontReplacementAtlas[i].GetComponent(typeof(UIFont)) as UIFont;
			}
}
/// <summary>
/// Runs after every Awake, so ReplacementAtlas and backgroundImage are already loaded. As a
/// coroutine it makes the two assignments and then carries on over the next frames.
/// </summary>
public IEnumerator Start () 
{
		// The weapon icon takes the same tier's atlas, read straight from the loaded prefab.
		wpnIcon.GetComponent<MeshAtlas>().atlas=ReplacementAtlas.GetComponent(typeof(UIAtlas)) as UIAtlas;
		(background.GetComponent(typeof(UITexture)) as UITexture).mainTexture=backgroundImage;

		// Each yield waits one frame, so the unload runs only after the fourth.
		yield return null; yield return null; yield return null; yield return null;
// Frees assets that nothing references any more, such as textures the shared materials held before
// Awake replaced them.
Resources.UnloadUnusedAssets();
}
}
