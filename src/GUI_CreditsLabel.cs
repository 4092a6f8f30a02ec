/*
 * Fills this object's label with the "credits" text resource, preceded by five blank lines.
 */
using UnityEngine;

public class GUI_CreditsLabel : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		ReadCreditsAsset();
	}

	public void ReadCreditsAsset () {
		TextAsset asset = (TextAsset)Resources.Load("credits");
		((UILabel)this.gameObject.GetComponent(typeof(UILabel))).text = "\n" + "\n" + "\n" + "\n" + "\n" + asset.text;
	}
}
