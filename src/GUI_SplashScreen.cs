/*
 * Waits one frame and shows the HD or SD splash texture from Resources based on screen height,
 * then loads scene index 1 after half a second.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GUI_SplashScreen : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return null;
		// A screen 1080 pixels high gets Splash_SD; a height of 1100 or more gets Splash_HD.
		if (Screen.height >= 1100)
		{
			((UITexture) this.gameObject.GetComponent(typeof(UITexture))).mainTexture = (Texture) Resources.Load("Splash_HD");
		}
		else
		{
			((UITexture) this.gameObject.GetComponent(typeof(UITexture))).mainTexture = (Texture) Resources.Load("Splash_SD");
		}
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(1);
	}

	public virtual void Main()
	{
	}
}
