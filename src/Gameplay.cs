using UnityEngine;

[System.Serializable]
public class Gameplay : MonoBehaviour {
	
	public GameObject guiController;		//	GUI_Control
	public GameObject environment;			//	GroupEnvironment
	public GameObject touchScaler;			//	scales plane that catches input
	public GameObject spawnerObj;			//	EnemySpawner
	public GameObject playerCannon;			//	SpaceshipPlayer
	
	public GameObject playerCannon_2;		//	SpaceshipPlayer_2
	public float playerPosZ;				//	current controller: 0.3 - better to not use zero.
	public float playerPosZ_2;				//	current controller: 1
	public float player2Scale;				//	current size for boss alone: 0.65
	public float p2EnvironmentScale;		//	environmet scale
	public float p2EnvironmentPos;			//	environment position related to player position
	
	[System.NonSerialized]
	public static bool canControl;			//	to buy upgrades, define where to start moving planes, stop moving planes when paused
	
	public bool isBoss;						//	defines if CURRENT enemies are bosses (then spawn a boss only)
	public bool unlockAllBosses;			//	test bosses (then unlock all bosses)
	public bool spawning;					//	test difficulty progression and other functionalities (then keep on repeat mode)
	public bool testing;					//	to not save boss scores when fighting a boss (or other tests)
	
	public int wave					= 1;	//	current wave to be exhibited on GUI - can only be increased every 5 levels
	public int uberWave				= 1; 	//	every 5 levels
	private int uberWaveWas 		= 1;	//	helper var
	public int round				= 1;	//	how many times player CONTINUED since LAST SCORE WIN
	
	public float health;					//	between 0 and 1 - refers to healthbar	
	public float p2health;					//	between 0 and 1 - refers to healthbar	
	
	public bool  invulnerable;				//	used to test boss moves and progression without dying
	
	public int progressDifficulty	= 1;	//	can only be changed by sum of difficulty points, affects maximumShipsPerWave and laserStrengthAdjustment, ranges from 1 to 4 (as of v1.0)
	public int shipsProgressAddRate	= 2;	//	maximumShipsPerWave = initialMaxShipsPerWave + (progressDifficulty - 1)*shipsProgressAddRate;
	public int waveDifficulty;				//	affects spawntime -> depends on the number of times that the player survives five consecutive waves
	public int shipsWaveAddRate		= 3;	//	affects maximumShipsPerWave -> depends on the number of times that the player survives five consecutive waves
	public int initialMaxShipsPerWave;		//	6
	public int maximumShipsPerWave;			//	maximumShipsPerWave = initialMaxShipsPerWave + (progressDifficulty - 1)*shipsProgressAddRate;
	
	public float initialminSpawnTime;
	public float initialmaxSpawnTime;
	public float minSpawnTime;
	public float maxSpawnTime;								//	according to wave difficulty, maxSpawnTime = (initialmaxSpawnTime)/waveDifficulty;
	public float continuePriceFraction;						//	percentage of gold to be removed when continuing play
	public float continueTimeout;							//	quantity of time fromn game over until score screen is shown
	
	public int enemiesSpawnedSoFar			= 0;			//	number of enemies spawned so far
	private int enemiesSpawnedLastTime		= 0;			//	used to check difficulty, such as skipping level when all enemies are destroyed
	
	private EnemySpawner spawner;
	private GUI_Control guiControl;
	private TouchControl touchControl;
	private GameObject envWater;			
	private MaterialMotion coastSplashMotion;
	private Cannon cannon;
	private Cannon cannonP2;
	private GameObject bufferZone;
	
	public bool gameOver			= false;		//	left here just to resemble iPhone's script
	[System.NonSerialized]
	public static bool stopWhiles;					// breaks while waiting controller. I must carefully set lastwave = true;
	
	[System.NonSerialized]
	public static bool isPlaying;
	[System.NonSerialized]
	public static int playthroughNo;				//	modified only here. Otherwise, actual playthrough - when user plays repeated times without score, it doesn't change
	[System.NonSerialized]
	public static int localPlaythroughNo;			//	same as playthroughNo, except that doesn't get recorded and is reset after each game start
	
	
	//set playground size:
	[System.NonSerialized]
	public static Vector2 playGroundSize; // left and right limits shouldnt be dependable on screen ratio but upper and lower shoud...
	[System.NonSerialized]
	public static float leftLimit;			// playGroundSize = (rightLimit - leftLimit , upperLimit - bottomLimit);
	[System.NonSerialized]
	public static float rightLimit;
	[System.NonSerialized]
	public static float upperLimit;
	[System.NonSerialized]
	public static float bottomLimit;
	[System.NonSerialized]
	public static float realBottomLimit;
	
	public float cameraWidth		= 7f;				//	useful to limit screen size - 1742
	public float camera2PWidth		= 7f;				//	useful to limit screen size - 2436
	[System.NonSerialized]
	public static bool twoPlayerGame;
	public int p1RoundsWon;
	public int p2RoundsWon;
	
	//control global speed
	[System.NonSerialized]
	public static float globalShipPauser = 1;
	
	
	
	public virtual void Awake(){
		cannon = (Cannon)playerCannon.GetComponent(typeof(Cannon));
		cannonP2 = (Cannon)playerCannon_2.GetComponent(typeof(Cannon));
		envWater = environment.transform.Find("Env_Water").gameObject;
		bufferZone = GameObject.Find("BufferZone");
		
		//define parmeters
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
		
		
		// Sizing happens in Awake so the limits exist before the Start methods that read
		// playGroundSize, such as the laser length.
		SetPlayerForGame(1); // suppose single player game at the beginning!
	}
	
	public virtual void SetPlaygroundSize(){
		// Screen y is Screen.height - 10, so despite the name this is the top-left corner. Its z
		// is taken as the upper limit. The 10 px inset keeps the limits just inside the screen
		// edge.
		Vector3 leftBottomCorner = Camera.main.ScreenToWorldPoint(new Vector3(10, Screen.height - 10, Camera.main.nearClipPlane));
		leftLimit  = leftBottomCorner.x;
		upperLimit = leftBottomCorner.z;
		// Only x is used, so the height picked here has no effect on the right limit.
		rightLimit = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 10, Screen.height*1f/3, Camera.main.nearClipPlane)).x;
		// Ships stop 2.3 units above the player line; the same offset places the single-player
		// touch plane.
		bottomLimit = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0.1f*Screen.height*playerPosZ, Camera.main.nearClipPlane)).z + 2.3f;
		realBottomLimit = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 10, Camera.main.nearClipPlane)).z;
		playGroundSize = new Vector2(rightLimit - leftLimit , upperLimit - bottomLimit);
	}
		
	public virtual void SetCamSize(float toCamWidth){
		
		float widthProportion = Screen.height*1.0f/(Screen.width*1.0f);
		float camSize = widthProportion * toCamWidth;
		
		// Sets a floor of 10.5 and no ceiling. Example: a 1080x1920 portrait screen with width 7
		// gives 12.44, while a wide screen that yields 4 gets raised to 10.5.
		Camera.main.orthographicSize = Mathf.Clamp( camSize, 10.5f, camSize);
		
	}
	
	public virtual void SetPlayerForGame(int numberOfPlayers){

		if(numberOfPlayers == 1)
			SetCamSize(cameraWidth);
		else
			SetCamSize(camera2PWidth);
			
		// Needs the camera size set just before, because the limits come from ScreenToWorldPoint.
		SetPlaygroundSize();
			
		//define parameters
		GameObject envCoast = environment.transform.Find("Env_Coast").gameObject;
		GameObject envCoast_2 = environment.transform.Find("Env_Coast_2").gameObject;
		
		Vector3 canvasCenter = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0, Camera.main.nearClipPlane)); //z axis
		Vector3 screenDimensions;
		
		Transform waterBackground = envWater.transform.Find("Water_background");
		float width;
		float height;
		float maxDimension;
		
		if(numberOfPlayers == 1){
			bufferZone.SetActive(false);
			envCoast_2.SetActive(false);
			playerCannon_2.SetActive(false);
			screenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0.1f*Screen.height*playerPosZ, Camera.main.nearClipPlane));
			
			//define player cannon positon
			playerCannon.transform.position = new Vector3(playerCannon.transform.position.x, playerCannon.transform.position.y, screenDimensions.z);
			playerCannon.transform.localScale = Vector3.one;
			((BoxCollider)playerCannon.GetComponent(typeof(BoxCollider))).enabled = true;


			//define coastal environment position
			envCoast.transform.localScale = Vector3.one;
			envCoast.transform.position = new Vector3(envCoast.transform.position.x, envCoast.transform.position.y, screenDimensions.z - 1.15f);
			
			//define water position
			envWater.transform.position = new Vector3(canvasCenter.x, envWater.transform.position.y, canvasCenter.z);
			
			//define water size and posotion
			float backgroundPosition = 0.75f;
			waterBackground.localPosition = new Vector3(waterBackground.localPosition.x, waterBackground.localPosition.y, backgroundPosition);
			width = rightLimit - leftLimit;
			// The water covers the span above the screen's bottom edge, scaled down by 1.3. The
			// larger of width and height is applied to both axes, so the square water always
			// covers the screen.
			height = (upperLimit - canvasCenter.z)/1.3f;
			maxDimension = Mathf.Max(height, width); //necessary ratio
			envWater.transform.localScale = new Vector3(maxDimension, 1, maxDimension);
			
			
			//define touch area
			float touchScalerPosition = screenDimensions.z + 2.3f;
			touchScaler.transform.position = new Vector3(touchScaler.transform.position.x, touchScaler.transform.position.y, touchScalerPosition);
			touchScaler.transform.localScale = new Vector3(width + 1.5f, 1, height + 2);
		}else{
			bufferZone.SetActive(true);
			
			envCoast_2.SetActive(true);
			playerCannon_2.SetActive(true);
			screenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0.1f*Screen.height*playerPosZ_2, Camera.main.nearClipPlane));
			var screenDimensionsOtherPlayer = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height*1f - 0.1f*Screen.height*playerPosZ_2, Camera.main.nearClipPlane));
			
			//define player cannon position
			playerCannon.transform.position = new Vector3(playerCannon.transform.position.x, playerCannon.transform.position.y, screenDimensions.z);
			((BoxCollider)playerCannon.GetComponent(typeof(BoxCollider))).enabled = false;
			playerCannon_2.transform.position = new Vector3(playerCannon_2.transform.position.x, playerCannon_2.transform.position.y, screenDimensionsOtherPlayer.z);
			
			//define coastal environment position
			envCoast.transform.localScale = Vector3.one*p2EnvironmentScale;
			envCoast.transform.position = new Vector3(envCoast.transform.position.x, envCoast.transform.position.y, screenDimensions.z - p2EnvironmentPos);
			
			envCoast_2.transform.localScale = Vector3.one*p2EnvironmentScale;
			envCoast_2.transform.position = new Vector3(envCoast_2.transform.position.x, envCoast_2.transform.position.y, screenDimensionsOtherPlayer.z + p2EnvironmentPos);
			
			//define water position
			envWater.transform.position = new Vector3(canvasCenter.x, envWater.transform.position.y, canvasCenter.z);
			
			//define water size and posotion
			float backgroundPosition = 0.6f;
			waterBackground.localPosition = new Vector3(waterBackground.localPosition.x, waterBackground.localPosition.y, backgroundPosition);
			width = rightLimit - leftLimit;
			height = (upperLimit - canvasCenter.z)/1.14f;
			maxDimension = Mathf.Max(height, width); //necessary ratio
			envWater.transform.localScale = new Vector3(maxDimension, 1, maxDimension);
			
			//define touch area
			float touchScalerPosition = screenDimensions.z + 1.2f;
			touchScaler.transform.position = new Vector3(touchScaler.transform.position.x, touchScaler.transform.position.y, touchScalerPosition);
			// The touch plane fills the gap between the two players minus 1.2 units at each end.
			// Abs keeps the scale positive if the players end up closer than 2.4 units.
			float distanceBetweenPlayerTouch = (screenDimensionsOtherPlayer.z - 1.2f) - (screenDimensions.z + 1.2f);
			touchScaler.transform.localScale = new Vector3(width + 1.5f, 1, Mathf.Abs(distanceBetweenPlayerTouch));
		}
		
	}
	
	public virtual void Start (){
		//get references
		coastSplashMotion = (MaterialMotion)environment.transform.Find("Env_Coast/Env_Coast_Splash").gameObject.GetComponent(typeof(MaterialMotion));
		
		
		spawner = (EnemySpawner)spawnerObj.GetComponent(typeof(EnemySpawner));
		guiControl = (GUI_Control)guiController.GetComponent(typeof(GUI_Control));
		touchControl = (TouchControl)touchScaler.transform.Find("Touch_Plane").gameObject.GetComponent(typeof(TouchControl));
		// Passing true skips the spawner reset, so no enemies are created before the weapon icons
		// exist.
		ResetGamePlay(true); //true added afterwards to make sure no other enemies will be created before initializing wpn icons!!
				
		
		//music settings -- should actually be called when game starts
		if(SecuredPlayerPrefs.HasKey("musicOn")){
			if(SecuredPlayerPrefs.GetInt("musicOn", 0) == 1)
				guiControl.SetMusicButtons(true);
			else
				guiControl.SetMusicButtons(false);
		}
		else
			guiControl.SetMusicButtons(true);
		
		
		if(SecuredPlayerPrefs.HasKey("sfxOn")){
			if(SecuredPlayerPrefs.GetInt("sfxOn", 0) == 1){
				SoundManager.MuteSFX(false);
				guiControl.SetSfxButtons(true);
			}
			else{
				SoundManager.MuteSFX(true);
				guiControl.SetSfxButtons(false);
			}
		}else{
			SoundManager.MuteSFX(false);
			guiControl.SetSfxButtons(true);
		}
		
	}
	
	public virtual void SetProgressDifficulty (){
		// Example: initial 6, rate 2, progressDifficulty 3 gives 6 + 2*2 = 10 ships.
		maximumShipsPerWave = (int)(initialMaxShipsPerWave + (progressDifficulty - 1)*shipsProgressAddRate);
		// Lasers are 30% stronger at the two lowest difficulties.
		if(progressDifficulty < 3)
			LinearWpnInfo.laserStrengthAdjustment = 1.3f;
		else
			LinearWpnInfo.laserStrengthAdjustment = 1;
	}
	
	public virtual void HomeScreen (){
		Time.timeScale = 1;
		coastSplashMotion.Play();
	}
	
	public virtual void StartGame (){ //one who enters here is the gameobject itself - if the player hits the continue button, StartSpwaning is called directly
		
		playthroughNo++;
		localPlaythroughNo++;
		
		// Saved before play starts, so a quit mid-game still counts this playthrough.
		SecuredPlayerPrefs.SetInt("playthroughNo", playthroughNo);
		// The first two playthroughs use a fixed two-ship wave at 0.6 speed. Only the third one
		// applies the progress formula; later ones keep what ResetGamePlay computed.
		if(playthroughNo <= 2){
			maximumShipsPerWave = 2;
			globalShipPauser = 0.6f;
		}else if(playthroughNo == 3){
			SetProgressDifficulty();
			globalShipPauser = 1;
		}
		
		canControl = true;
		stopWhiles = false;
		isPlaying = true;
		
		if(spawning){
			// Needs the spawning flag set; if it is off, only health and splash start.
			if(isBoss) //not isBossFight, dont mix them
				StartCoroutine( spawner.SpawnBoss() );
			else{
				if(twoPlayerGame){
					spawner.Start2pSpawn();
					p2health = 1;
				}
				else
					StartCoroutine( spawner.StartSpawn() );
			}
		}
		health = 1;
		coastSplashMotion.Play();
	}
	
	public virtual void CheckDifficulty (){ //called when an enemy enters the center of the screen - 
		// A wave ends once more than maximumShipsPerWave enemies have spawned since the last
		// switch. Example: last 8, max 6, so the ninth spawn after it (count 15) switches.
		if(enemiesSpawnedSoFar > enemiesSpawnedLastTime + maximumShipsPerWave){
			
			// Fires on the last wave of each block of five. Example: wave 10 gives 10 - 5*(2-1) =
			// 5, so uberWave rises; wave 7 gives 7 - 5*(1-1) = 7, so it does not.
			if(wave - 5*(Mathf.FloorToInt(wave*1.0f/5.0f) - 1) == 5)
				uberWave++;
			
			wave++;
			
			// Each stat keeps the best wave reached; Mathf.Round absorbs float drift before
			// comparing. Slots 53 to 56 are kept per progressDifficulty 1 to 4; any other value
			// records only the overall best.
			if(!(Mathf.Round(MissionManager.stats[(int)Stat.maximumWaveReached]) >= wave))
				MissionManager.stats[(int)Stat.maximumWaveReached] = wave;
			if(progressDifficulty == 1){
				if(!(Mathf.Round(MissionManager.stats[(int)Stat.maximumWaveReachedRookie]) >= wave))
					MissionManager.stats[(int)Stat.maximumWaveReachedRookie] = wave;
			}else if(progressDifficulty == 2){
				if(!(Mathf.Round(MissionManager.stats[(int)Stat.maximumWaveReachedFighter]) >= wave))
					MissionManager.stats[(int)Stat.maximumWaveReachedFighter] = wave;
			}else if(progressDifficulty == 3){
				if(!(Mathf.Round(MissionManager.stats[(int)Stat.maximumWaveReachedVeteran]) >= wave))
					MissionManager.stats[(int)Stat.maximumWaveReachedVeteran] = wave;
			}else if(progressDifficulty == 4){
				if(!(Mathf.Round(MissionManager.stats[(int)Stat.maximumWaveReachedElite]) >= wave))
					MissionManager.stats[(int)Stat.maximumWaveReachedElite] = wave;
			}
			
			// True at most once per block of five waves, because uberWaveWas is synced right
			// after. Spawn time then shrinks as 1/waveDifficulty, e.g. initialmaxSpawnTime 6 at
			// waveDifficulty 3 gives 2.
			if( uberWave > uberWaveWas ){
				waveDifficulty++;
				waveDifficulty = Mathf.Clamp(waveDifficulty, 1, 100000);
				maximumShipsPerWave += shipsWaveAddRate;
				minSpawnTime = initialminSpawnTime;
				maxSpawnTime = initialmaxSpawnTime/waveDifficulty;
			}
			
			uberWaveWas = uberWave;
			// Must follow the wave check so the next wave counts spawns from here.
			enemiesSpawnedLastTime = enemiesSpawnedSoFar;
			StartCoroutine( spawner.SwitchWave(wave) );
		}
	}
	
	public virtual void DecreaseHealth (float healthImpact, int playerNo){
		if(!invulnerable){
			// Player 1 takes no damage during the first two playthroughs.
			if(playerNo == 1 && playthroughNo > 2){
				health -= healthImpact;
				health = Mathf.Clamp(health, 0, 1);
				StartCoroutine(guiControl.ChangeHealthBar(health, 1));
			}else if(playerNo == 2){
				p2health -= healthImpact;
				p2health = Mathf.Clamp(p2health, 0, 1);
				StartCoroutine(guiControl.ChangeHealthBar(p2health, 2));
			}
		}
	}
	
	public virtual void Heal (){ //ONLY HEALS P1
		// Does nothing while paused or after game over, because canControl is false then.
		if(health < 1 && canControl){
			health = 1;
			// The clamp does nothing after setting health to 1.
			health = Mathf.Clamp(health, 0, 1);
			StartCoroutine(guiControl.ChangeHealthBar(health, 1));
		}
	}
	
	
	public virtual void PauseGame (){
		canControl = false;
		coastSplashMotion.Pause();
	}
	
	public virtual void ResumeGame (){
		canControl = true;
		coastSplashMotion.Play();
	}
	
	public virtual void GameOver (){
		
		// The weapon selector is closed first so its door and state do not linger on the score
		// screen.
		if(cannon.wpnSelectorOpened){
			cannon.CloseWpnSelector("Cannon", false, true);
			cannon.CloseDoor();
		}
		cannon.ResetLinearWpns();
		
		
		canControl = false;
		gameOver = true;
	}
	
	public virtual void ResetGamePlay(bool firstInitialization){
		
		//stop spawning enemies and resume movement
		canControl			= false;
		globalShipPauser	= 1;
		// Setting stopWhiles makes the spawner's waiting loops exit. StartGame clears it again.
		stopWhiles			= true;
		
		//reset cannon Health
		health		=	1;
		p2health	=	1;
		
		cannon.shieldOn = false;
		cannon.protectionOn = false;
		cannonP2.shieldOn = false;
		cannonP2.protectionOn = false;
		
		StartCoroutine(guiControl.ChangeHealthBar(health, 1));
		// Both bars read health, which was just set to 1, so they match p2health.
		StartCoroutine(guiControl.ChangeHealthBar(health, 2));
		
		//reset difficulty
		wave						= 1;
		uberWave					= 1;
		uberWaveWas					= 1;
		waveDifficulty				= 1;
		// Must match SetProgressDifficulty. With waveDifficulty at 1, maxSpawnTime equals the
		// initial value.
		maximumShipsPerWave			= initialMaxShipsPerWave + (progressDifficulty - 1)*shipsProgressAddRate;
		minSpawnTime				= initialminSpawnTime;
		maxSpawnTime				= initialmaxSpawnTime/waveDifficulty;
		enemiesSpawnedSoFar			= 0;
		enemiesSpawnedLastTime		= 0;
		
		gameOver					= false;
		
		p1RoundsWon = 0;
		p2RoundsWon = 0;
		
		isPlaying	=	false;
		
		cannon.ResetCannon();
		cannonP2.ResetCannon();
		touchControl.ResetWpnIcons();
		
		// The spawner is skipped on the first call because Start runs before any spawn.
		if(!firstInitialization)
			spawner.ResetSpawner();
	}
	
	public virtual void Update(){
	}
	
	public virtual void Main(){
	}
}
