/*
 * Runs one spawning lane of a duel: the lane counts down a random time on its NGUI fill sprite,
 * then calls the parent EnemySpawner's InstantiateDuelShip and passes itself back. When Release is
 * called, the lane searches its side's spawner list for a free, active neighbour with no busy lane
 * in between. It slides that neighbour onto itself, rises one level and counts down again with a
 * larger ship number. Lanes of a side share their flags through the EnemySpawner list that
 * affiliation selects. Initialize must run first, because it records the start position and scale
 * that merging and Reinitialize read.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DuelSpawner : MonoBehaviour
{
	/// <summary>
	/// False while a countdown or merge holds this lane; Release and Reinitialize set it true, but
	/// the countdown that Reinitialize starts clears it again at once.
	/// </summary>
	public bool available = true;
	public bool merging;
	/// <summary>
	/// Set by Release and cleared when a merge starts; DestroyDuelSpawner resets the side only if
	/// every active lane has it set.
	/// </summary>
	public bool waitingForMerger;
	public int level = 1;
	public float refillSpeed;
	public float mergeSpeed;
	public GameObject myGuiPair;
	public float laneWidth;
	/// <summary>
	/// 1 selects enemySpawner.playerSpawners as this lane's side; any other value selects
	/// player2Spawners.
	/// </summary>
	public int affiliation;
	private bool stopCountdown = false;
	private GameObject myGrouped;
	private GUI_Control guiControl;
	public float timeoutMin;
	public float timeoutMax;
	public EnemySpawner enemySpawner;
	/// <summary>
	/// Position of this lane in its side's list; Release measures neighbour distances from it, so
	/// it must match the list order.
	/// </summary>
	public int myIndex;
	public float refill;
    public float relativeWidth=4;
	public float initialPos;
	/// <summary>
	/// GUI scale recorded by Initialize; merge growth and Reinitialize scale the GUI as multiples
	/// of it.
	/// </summary>
	private float initialScale;
	
	public virtual IEnumerator StartCountDown(float seconds, int shipNo)
	{	
		available = false;
		stopCountdown = false;
		float timeCountDown = seconds;
		UISprite mySprite = (UISprite)myGuiPair.transform.Find("Foreground").gameObject.GetComponent(typeof(UISprite));
		GUI_Control.whiles++;
		// Ends when time runs out, when a merge sets stopCountdown, or when stopWhiles is raised;
		// with seconds at 0 or less the body never runs.
		while (timeCountDown > 0 && !Gameplay.stopWhiles && !stopCountdown)
		{
				timeCountDown -= Time.deltaTime;
				// Floors the remaining time at 0 so the fill never goes negative; for example,
				// 0.01 left and a 0.02 frame gives 0.
				timeCountDown = Mathf.Clamp(timeCountDown, 0, timeCountDown);
				mySprite.fillAmount = timeCountDown/seconds;
			yield return null;
		}
		GUI_Control.whiles--;
		// A countdown cut short by stopCountdown also reaches this call; only stopWhiles skips it.
		if(!Gameplay.stopWhiles)
		{
			((EnemySpawner)transform.parent.gameObject.GetComponent(typeof(EnemySpawner))).InstantiateDuelShip(shipNo, affiliation, transform.position.x, this);
		
		}
	}
	public virtual void Release(string byShip)
	{
		available = true;
		merging = false;
		waitingForMerger = true;
		
		bool noNeighborToTheLeft = false;
		bool noNeighborToTheRight = false;
		float leftLimit = Gameplay.leftLimit;
		float rightLimit = Gameplay.rightLimit;
		int i = 1;
		
		System.Collections.Generic.List<GameObject> spawners = new System.Collections.Generic.List<GameObject>();
		if(this.affiliation==1)
			spawners = enemySpawner.playerSpawners;
		else
			spawners = enemySpawner.player2Spawners;
		
		
		
		i = myIndex + 1;
		
		// The first busy lane (unavailable and active) to the right sets rightLimit; inactive
		// lanes are passed over.
		for(; i<spawners.Count; i++)
		{
			if(!((DuelSpawner)spawners[i].GetComponent(typeof(DuelSpawner))).available && spawners[i].activeSelf)
			{
				rightLimit = spawners[i].transform.position.x;
				break;
			}
		}
		
		i = myIndex - 1;
		
		for(; i>=0; i--)
		{
			if(!((DuelSpawner)spawners[i].GetComponent(typeof(DuelSpawner))).available && spawners[i].activeSelf)
			{
				leftLimit = spawners[i].transform.position.x;
				break;
			}
		}
		
		
		
		// Widens the search by one step per pass on both sides. A busy lane found at distance i
		// sets that side's flag before the merge test at the same distance, so no merge reaches
		// past it.
		i=1;
		for(; i<=spawners.Count; i++)
		{
			if(spawners.Count > myIndex+i)
			if(!((DuelSpawner)spawners[myIndex+i].GetComponent(typeof(DuelSpawner))).available 
				&& spawners[myIndex+i].activeSelf)
					noNeighborToTheRight = true;
			
			if(myIndex>i-1)
			if(!((DuelSpawner)spawners[myIndex-i].GetComponent(typeof(DuelSpawner))).available 
				&& spawners[myIndex-i].activeSelf)
					noNeighborToTheLeft = true;
			
			// available stays true only until the first merge starts: MergeSpawners clears it
			// before its first yield, so later passes start no second merge.
			if(spawners.Count > myIndex+i
				&& ((DuelSpawner)spawners[myIndex+i].GetComponent(typeof(DuelSpawner))).available 
				&& spawners[myIndex+i].activeSelf
				&& !noNeighborToTheRight
				&& available)
			{
			 	merging = true;
				waitingForMerger = false;
				StartCoroutine(MergeSpawners(spawners[myIndex+i], 1, leftLimit, rightLimit));
			}
			else if(myIndex>i-1 && ((DuelSpawner)spawners[myIndex-i].GetComponent(typeof(DuelSpawner))).available 
				 && spawners[myIndex-i].activeSelf
				&& !noNeighborToTheLeft
				&& available)
			{
				merging = true;
				waitingForMerger = false;
				StartCoroutine(MergeSpawners(spawners[myIndex-i], -1, leftLimit, rightLimit));
			}
		}
		
		 // With no busy lane on either side and no merge started, the whole side is reset.
		 if (!noNeighborToTheLeft && !noNeighborToTheRight && !merging) {
            Reinitialize(); 
        }
			
		
	}
	public virtual IEnumerator MergeSpawners(GameObject mergeWith, int direction, float leftBlock, float rightBlock)
	{
		
		available = false;
		
		((DuelSpawner)mergeWith.GetComponent(typeof(DuelSpawner))).available = false;
 		((DuelSpawner)mergeWith.GetComponent(typeof(DuelSpawner))).waitingForMerger = false;
		((DuelSpawner)mergeWith.GetComponent(typeof(DuelSpawner))).merging = true;
		GameObject	mergedGuiPair = ((DuelSpawner)mergeWith.GetComponent(typeof(DuelSpawner))).myGuiPair;	
		
		int largerLevel = Mathf.Max(level, ((DuelSpawner)mergeWith.GetComponent(typeof(DuelSpawner))).level);
		// halfPoint equals this lane's own x, so this lane stays put and the partner slides onto
		// it.
		float halfPoint = transform.position.x;

		// Ends this lane's running countdown loop.
		stopCountdown = true;						
		
		float mergeLerp = 0;

		float startingPos = transform.position.x;
		float mergedStartingPos = mergeWith.transform.position.x;
		Vector3 startingGuiPairScale = myGuiPair.transform.localScale;
		Vector3 startingMergedGuiPairScale = mergedGuiPair.transform.localScale;
		GUI_Control.whiles++;
		while(mergeLerp<1 && !Gameplay.stopWhiles)
		{
			// mergeSpeed is progress per second; for example, 2 finishes in half a second. Lerp
			// clamps t above 1, so the last frame lands exactly on the target.
			mergeLerp += Time.deltaTime * mergeSpeed;
			
			transform.position = new Vector3( Mathf.Lerp(startingPos, halfPoint, mergeLerp), transform.position.y, transform.position.z); 
			mergeWith.transform.position = new Vector3( Mathf.Lerp(mergedStartingPos, halfPoint, mergeLerp), mergeWith.transform.position.y, mergeWith.transform.position.z); 
			
			
			myGuiPair.transform.position = guiControl.NGuiFromWorldPosition(transform.position);
			mergedGuiPair.transform.position = guiControl.NGuiFromWorldPosition(mergeWith.transform.position);
			
			// The target scale works out to (1 + 0.3 * largerLevel) * initialScale; for example,
			// largerLevel 2 gives 1.6 times the initial scale.
			myGuiPair.transform.localScale = Vector3.Lerp(startingGuiPairScale, new Vector3((1 + ((float)largerLevel+1)*0.3f-0.3f)*this.initialScale, (1 + ((float)largerLevel+1)*0.3f-0.3f)*this.initialScale, myGuiPair.transform.localScale.z), mergeLerp);
			mergedGuiPair.transform.localScale = Vector3.Lerp(startingMergedGuiPairScale, new Vector3((1 + ((float)largerLevel+1)*0.3f-0.3f)*this.initialScale, (1 + ((float)largerLevel+1)*0.3f-0.3f)*this.initialScale, mergedGuiPair.transform.localScale.z), mergeLerp);
			yield return null;
		}
		
		GUI_Control.whiles--;
		
		if(!Gameplay.stopWhiles)
		{
			merging = false;
			myGrouped = mergeWith;
			mergeWith.SetActive(false);
			mergedGuiPair.SetActive(false);
			
			// For example, two level-1 lanes give level 2 and ship number 1; the clamp caps the
			// ship number at 4 from level 5 up.
			level = largerLevel + 1;
	
			
			float randomSecs = Random.Range(timeoutMin, timeoutMax);
			StartCoroutine(StartCountDown(randomSecs, Mathf.Clamp(level-1, 0, 4)));
		}
	}
	
	public virtual void DestroyDuelSpawner()
	{
		myGuiPair.SetActive(false);
		available = false;
		merging = false;
		waitingForMerger = false;
		gameObject.SetActive(false);
		
		
		System.Collections.Generic.List<GameObject> spawners = new System.Collections.Generic.List<GameObject>();
		DuelSpawner sp = null;
		bool reini = true;
		if(this.affiliation==1)
			spawners = enemySpawner.playerSpawners;
		else
			spawners = enemySpawner.player2Spawners;

		// This lane was deactivated above, so it never blocks the check; any other active lane
		// that is not waiting stops the reset.
		for(int i=0; i<spawners.Count; i++)
		{
			sp = (DuelSpawner)spawners[i].GetComponent(typeof(DuelSpawner));
			if(spawners[i].activeSelf && !sp.waitingForMerger)

				reini = false;
		}
		
		if(reini) //alle aus
		{
			gameObject.SetActive(true);
			Reinitialize();
			
		}
	}
	
	public virtual void Reinitialize()
	{
		System.Collections.Generic.List<GameObject> spawners = new System.Collections.Generic.List<GameObject>();
		DuelSpawner sp = null;

			if(this.affiliation==1)
			spawners = enemySpawner.playerSpawners;
		else
			spawners = enemySpawner.player2Spawners;

		for(int i=0; i<spawners.Count; i++)
			{
				// Every lane of the side, merged-away ones too, is reactivated at its recorded
				// start x, using this lane's initialScale and timeout range.
				spawners[i].SetActive(true);
				sp = (DuelSpawner)spawners[i].GetComponent(typeof(DuelSpawner));
				spawners[i].transform.position = new Vector3(sp.initialPos, spawners[i].transform.position.y, spawners[i].transform.position.z);
				sp.level = 1;
				
		 		sp.available = true;
				sp.merging = false;
				sp.waitingForMerger = false;
				sp.myGuiPair.transform.position = guiControl.NGuiFromWorldPosition(spawners[i].transform.position);
				sp.myGuiPair.transform.localScale = Vector3.one * this.initialScale;
				sp.myGuiPair.SetActive(true);
				
				float randomSecs = Random.Range(timeoutMin, timeoutMax);
				// Each countdown runs on its own lane, so it goes on when this lane is merged away
				// or destroyed.
				sp.StartCoroutine(sp.StartCountDown(randomSecs, sp.level-1));

			}
	}

	public virtual void Initialize()
	{
		merging = false;
		waitingForMerger = false;
		level = 1;
		
		
		guiControl = (GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
		myGuiPair.transform.position = guiControl.NGuiFromWorldPosition(transform.position);
		myGuiPair.SetActive(true);

        // Converts laneWidth into GUI units by mapping world x positions 0 and laneWidth and
        // taking the distance between them; the GUI size is that distance times relativeWidth.
        Vector3 halfVector = guiControl.NGuiFromWorldPosition(new Vector3(laneWidth, 0, 0)) - guiControl.NGuiFromWorldPosition(Vector3.zero);
		float halfWidth = halfVector.magnitude;

        myGuiPair.transform.localScale = Vector3.one * halfWidth * relativeWidth;
		float randomSecs = Random.Range(timeoutMin, timeoutMax);
		
		// Recorded after the scale is set, because initialScale is read back from it.
		this.initialPos = transform.position.x;
		this.initialScale = myGuiPair.transform.localScale.x;

        StartCoroutine(StartCountDown(randomSecs, this.level-1));
		
	}
	/// <summary>
	/// Hides the lane without resetting its flags or checking for a side reset, unlike
	/// DestroyDuelSpawner.
	/// </summary>
	public virtual void Deactivate()
	{
		myGuiPair.SetActive(false);
		gameObject.SetActive(false);
	}

	
	public virtual void Main()
	{
	}
}
