/*
 * Sound setting toggle. toggleWhat selects Music or Sfx, and any other value does nothing. The new
 * state is saved as 1 or 0 under musicOn or sfxOn in SecuredPlayerPrefs, and GUI_Control updates
 * the buttons to match.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_ToggleButton : MonoBehaviour
{
	public string toggleWhat;

	private GUI_Control guiControl;

	public virtual void Start()
	{
		this.guiControl = (GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
	}

	public virtual void Toggle()
	{
		if (this.toggleWhat == "Music")
		{
			// The current MusicManager.isOn decides the branch: when it is on, 0 is saved and the
			// buttons show off; when off, 1 is saved.
			if (MusicManager.isOn)
			{
				SecuredPlayerPrefs.SetInt("musicOn", 0);
				this.guiControl.SetMusicButtons(false);
			}
			else
			{
				SecuredPlayerPrefs.SetInt("musicOn", 1);
				this.guiControl.SetMusicButtons(true);
			}
		}
		else
		{
			if (this.toggleWhat == "Sfx")
			{
				// The result of SoundManager.MuteSFX picks the branch: true saves 0, false saves
				// 1.
				if (SoundManager.MuteSFX())
				{
					SecuredPlayerPrefs.SetInt("sfxOn", 0);
					this.guiControl.SetSfxButtons(false);
				}
				else
				{
					SecuredPlayerPrefs.SetInt("sfxOn", 1);
					this.guiControl.SetSfxButtons(true);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
