/*
 * Shows short pop-up effects on the NGUI layer from two pools of preallocated objects. A call to
 * DisplayCoinEffect or DisplayFlashEffect takes an inactive object from its pool, places it, and
 * starts a coroutine. That coroutine animates the object and then deactivates it, which returns it
 * to the pool. A 3D world position is mapped onto the GUI in two steps: the main camera turns it
 * into a screen point, and nGuiCam turns that into its own world space. If every pooled object is
 * already active, nothing is shown.
 */
using UnityEngine;
using System.Collections;

public class GUI_Effects : MonoBehaviour {

	public GameObject[] coinEffects;
	public GameObject[] flashEffects;
	public Camera nGuiCam;
	
	public GUI_Control guiControl;
	
	// Use this for initialization
	public void Start () {
		guiControl = (GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
	}
	
	/// <summary>
	/// The coin, kit or health total is synced before a pool object is looked for, so the totals
	/// update even when no free effect remains. When world is true, `where` is a 3D scene position.
	/// Otherwise it is already an NGUI position.
	/// </summary>
	public void DisplayCoinEffect(Vector3 where, int coinsNo, bool world, int multiplier, string type, string refillWpn) {
		
		//Sync coins no
		if(type == "coins") guiControl.SetCoinsNo();
		else if(type == "rpkits") guiControl.SetKitsNo();
		else if(type == "health") ((Gameplay)GameObject.Find("_GamePlay").GetComponent(typeof(Gameplay))).Heal();
		
		
		Vector3 coord = Vector3.zero;
		if(world) {
			Vector3 pos2d = Camera.main.WorldToScreenPoint(where);
			coord = nGuiCam.ScreenToWorldPoint(pos2d);
		}
		
		GameObject effect = null;
		// The loop does not stop early, so it keeps the inactive entry with the highest index.
		for(int i = 0; i < coinEffects.Length; i++) {
			if(!coinEffects[i].activeSelf) effect = coinEffects[i];
		}
		
		if(effect != null) {
			effect.SetActive(true);
			
			// Pooled objects keep the label state from their previous use, so it is reset here on
			// every call: types other than coins and mines always hide it, while coins and mines
			// show it only for multipliers above 1, e.g. 3 shows "3X".
			if(type != "coins" && type != "mines") effect.transform.Find("Sprite_Coin/Lbl_CoinsMultiplier").gameObject.SetActive(false);
			
			if(world) effect.transform.position = new Vector3(coord.x, coord.y, 0);
			else effect.transform.position = where;
			
			if(type == "coins" || type == "mines") {
				//Handle multiplier display
				GameObject lbl = effect.transform.Find("Sprite_Coin/Lbl_CoinsMultiplier").gameObject;
				if(multiplier > 1) {
					lbl.SetActive(true);
					(lbl.GetComponent(typeof(UILabel)) as UILabel).text = multiplier.ToString() + "X";
				} else {
					lbl.SetActive(false);
				}
			}
			
			
			// The end point of the rise is the screen projection of a point 1.5 units forward of
			// `where` in world space. For GUI positions it is simply 0.1 units up.
			if(world) {
				Vector3 pos20 = Camera.main.WorldToScreenPoint(where + Vector3.forward*1.5f);
				Vector3 coord0 = nGuiCam.ScreenToWorldPoint(pos20);
				StartCoroutine(StartEffectAnim(effect, coinsNo.ToString(), new Vector3(coord0.x, coord0.y, 0), type, refillWpn));
			} else {
				StartCoroutine(StartEffectAnim(effect, coinsNo.ToString(), where + Vector3.up*0.1f, type, refillWpn));
			}
			
		}
	}
	
	/// <summary>
	/// Picks the sprite, text, size and sound for the given type, then scales, moves and fades the
	/// effect together. Coins run at speed 0.5 and finish in about 2 s, and the other listed types
	/// run at 0.25 and take about 4 s. A type that is not listed keeps speed 0.5 and whatever
	/// sprite and text the pooled object last had.
	/// </summary>
	public IEnumerator StartEffectAnim(GameObject effect, string effectTextAmt, Vector3 to, string type, string refillWpn) {
		
		float animSpeed = 0.5f;
		
		UIWidget effectImage = (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UIWidget)) as UIWidget);
		UIWidget effectTextWidget = (effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UIWidget)) as UIWidget);
		
		if(type == "coins") {
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "+" + effectTextAmt;
			(effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "atlas_coin_01";
			
			effectImage.width = 25;
			effectImage.height = 25;
		}
		else if(type == "rpkits") {
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "+" + effectTextAmt;
			(effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "atlas_medal_10";
			SoundManager.PlaySFX(SoundManager.Load("RepairKitWon"), 0.8f, 1);
			
			effectImage.width = 50;
			effectImage.height = 50;
			
			animSpeed = 0.25f;
		}
		else if(type == "health") {
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "100%";
			(effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "health";
			SoundManager.PlaySFX(SoundManager.Load("heal"), 0.8f, 1);
			
			effectImage.width = 25;
			effectImage.height = 25;
			
			animSpeed = 0.25f;
		}
		else if(type == "bullets") {
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "+" + effectTextAmt;
			(effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "bullet";
			SoundManager.PlaySFX(SoundManager.Load("bullet_in"), 1, 1);
			
			effectImage.width = 30;
			effectImage.height = 30;
			
			animSpeed = 0.25f;
		}
		else if(type == "mines") {
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "";
			(effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "atlas_mine";
			SoundManager.PlaySFX(SoundManager.Load("mines"), 1, 1);
			
			effectImage.width = 25;
			effectImage.height = 25;
			
			animSpeed = 0.25f;
		}
		else if(type == "wpnRefill") {
			// A weapon name that matches none of these leaves the sprite from the object's
			// previous use.
			if(refillWpn == "Laser") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_laser";
			if(refillWpn == "Homing Missile") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_homming";
			if(refillWpn == "Cluster Bomb") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_casetbomb";
			if(refillWpn == "Torpedo") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_torpedo";
			if(refillWpn == "Machine Gun") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_machinegun";
			if(refillWpn == "Shield") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_shield";
			if(refillWpn == "Flamethrower") (effect.transform.Find("Sprite_Coin").gameObject.GetComponent(typeof(UISprite)) as UISprite).spriteName = "mission_icon_fire";
			(effect.transform.Find("Lbl_CoinsNo").gameObject.GetComponent(typeof(UILabel)) as UILabel).text = "100%";
			SoundManager.PlaySFX(SoundManager.Load("refill_wpn"), 1, 1);
			
			effectImage.width = 30;
			effectImage.height = 30;
			
			animSpeed = 0.25f;
		}
		
		float animationLerp = 0;
		GUI_Control.whiles++;
		while(animationLerp < 1) {
			animationLerp += RealTime.deltaTime * animSpeed;
			animationLerp = Mathf.Clamp(animationLerp, 0, 1);
			
			// The scale reaches 1.0 at a progress of 0.1 and stays at 1.2 from 0.12 onwards; for
			// coins that point comes after about 0.24 s.
			effect.transform.localScale = Vector3.one * Mathf.Clamp(animationLerp*10, 0, 1.2f);
			
			Vector3 newPos = effect.transform.position;
			// Each frame lerps from the current y rather than the starting y, so the motion eases
			// out and ends exactly on to.y when the progress reaches 1.
			newPos.y = Mathf.Lerp(effect.transform.position.y, to.y, animationLerp);
			effect.transform.position = newPos;
			
			// Mathf.Lerp clamps its third argument, so the alpha stays at 1 for the first half and
			// then fades linearly, e.g. a progress of 0.75 gives 0.5.
			float textAlpha = Mathf.Lerp(1, 0, (animationLerp-0.5f)*2);
			Color imageCol = effectImage.color;
			imageCol.a = textAlpha;
			effectImage.color = imageCol;
			Color textCol = effectTextWidget.color;
			textCol.a = textAlpha;
			effectTextWidget.color = textCol;
			yield return null;
		}
		GUI_Control.whiles--;
		
		// Deactivating the object makes it free for the next request.
		effect.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Always converts from a world position. The starting alpha is picked at random between
	/// minIntensity and maxIntensity.
	/// </summary>
	public void DisplayFlashEffect(Vector3 where, float minIntensity, float maxIntensity) {
		Vector3 coord;
		
		Vector3 pos2d = Camera.main.WorldToScreenPoint(where);
		coord = nGuiCam.ScreenToWorldPoint(pos2d);
		
		
		GameObject effect = null;
		for(int i = 0; i < flashEffects.Length; i++) {
			if(!flashEffects[i].activeSelf) effect = flashEffects[i];
		}
		
		if(effect != null) {
			effect.SetActive(true);
			effect.transform.position = new Vector3(coord.x, coord.y, 0);
			Vector3 pos20 = Camera.main.WorldToScreenPoint(where + Vector3.forward*1.5f);
			Vector3 coord0 = nGuiCam.ScreenToWorldPoint(pos20);
			StartCoroutine(StartFlashAnim(effect, new Vector3(coord0.x, coord0.y, 0), Random.Range(minIntensity, maxIntensity)));
		}
	}
	
	public IEnumerator StartFlashAnim(GameObject effect, Vector3 to, float intensity) {
		float animSpeed = 3;		
		UIWidget effectImage = (effect.GetComponent(typeof(UIWidget)) as UIWidget);
		
		
		
		float animationLerp = 0;
		Color startCol = effectImage.color;
		startCol.a = intensity;
		effectImage.color = startCol;
		GUI_Control.whiles++;
		while(animationLerp < 1) {
			// With speed 3 the alpha goes from the chosen intensity down to 0 in about a third of
			// a second.
			animationLerp += RealTime.deltaTime * animSpeed;
			animationLerp = Mathf.Clamp(animationLerp, 0, 1);
			float alpha = Mathf.Lerp(intensity, 0, animationLerp);
			Color col = effectImage.color;
			col.a = alpha;
			effectImage.color = col;
			yield return null;
		}
		GUI_Control.whiles--;
		
		effect.SetActive(false);
	}
}
