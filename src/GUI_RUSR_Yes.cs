/*
 * Confirms a pending menu action chosen by the command string. ExecuteCommand first activates
 * nextPanel and additionalNextPanel when they are assigned, then compares command against a fixed
 * chain of names. Most matches call PlayAllTweens, write the static GUI_Control.menuState and then
 * call the matching method on the GUI_Control cached in Start. Start must have run before
 * ExecuteCommand, since guiController is only set there. A command that matches no name still
 * activates the two panels but does nothing else.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_RUSR_Yes : MonoBehaviour
{
	/// <summary>
	/// Compared with == against each name in ExecuteCommand, so it must match exactly, including
	/// case.
	/// </summary>
	public string command;

	/// <summary>
	/// Must be assigned and carry a UIPlayTween, because PlayAllTweens plays its tween without a
	/// check.
	/// </summary>
	public GameObject rusrPanel;

	/// <summary>
	/// This and the other panel fields are optional; ExecuteCommand and PlayAllTweens use Unity's
	/// null test to skip any field left unassigned.
	/// </summary>
	public GameObject previousPanel;

	public GameObject nextPanel;

	public GameObject backgroundPanel;

	public GameObject additionalPanel;

	public GameObject additionalNextPanel;

	private GUI_Control guiController;

	public virtual void Start()
	{
		// Relies on a scene object named exactly GUI_Control that has a GUI_Control component.
		this.guiController = (GUI_Control) GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control));
	}

	public virtual void ExecuteCommand()
	{
		// This runs before any command is checked, so these panels are active before PlayAllTweens
		// plays their tweens, even for QuitGame or an unknown command.
		if (this.nextPanel)
		{
			this.nextPanel.SetActive(true);
		}
		
		if (this.additionalNextPanel)
		{
			this.additionalNextPanel.SetActive(true);
		}
		
		if (this.command == "AuthorizeTwt")
		{
			this.PlayAllTweens();
			// menuState is written before the GUI_Control call, so that method already sees the
			// new state.
			GUI_Control.menuState = 4;
			this.guiController.DoTwtAuthorization();
		}
		else
		{
			if (this.command == "AuthorizeFB")
			{
				this.PlayAllTweens();
				GUI_Control.menuState = 4;
				this.guiController.DoFbAuthorization();
			}
			else
			{
				if (this.command == "PostTwt")
				{
					this.PlayAllTweens();
					GUI_Control.menuState = 4;
					this.guiController.DoTwtPost();
				}
				else
				{
					if (this.command == "PostFB")
					{
						this.PlayAllTweens();
						GUI_Control.menuState = 4;
						this.guiController.DoFbPost();
					}
					else
					{
						if (this.command == "PostInstagram")
						{
							this.PlayAllTweens();
							GUI_Control.menuState = 4;
							this.guiController.DoInstaPost();
						}
						else
						{
							if (this.command == "QuitGame")
							{
								// The only branch that plays no tweens and leaves menuState alone.
								Application.Quit();
							}
							else
							{
								if (this.command == "Restart")
								{
									Debug.Log("Restarting Game");
									this.PlayAllTweens();
									GUI_Control.menuState = 6;
									this.guiController.RestartGame();
								}
								else
								{
									if (this.command == "QuitPlay")
									{
										Debug.Log("Quit Playthrough");
										this.PlayAllTweens();
										GUI_Control.menuState = 1;
										this.guiController.QuitPlay();
									}
									else
									{
										if (this.command == "ContinueGame")
										{
											// Plays the tweens but keeps menuState as it was.
											this.PlayAllTweens();
											this.guiController.ContinueGame();
										}
										else
										{
											if (this.command == "BuyWeapon")
											{
												Debug.Log("BuyingWeapon");
												this.PlayAllTweens();
												GUI_Control.menuState = 14;
												this.guiController.BuyWeapon();
											}
											else
											{
												if (this.command == "BuyWeaponUpgrade")
												{
													Debug.Log("BuyingWeaponUpgrade");
													this.PlayAllTweens();
													// Back on the single-weapon panel the upgrade was asked from.
													GUI_Control.menuState = 14;
													this.guiController.BuyWeaponUpgrade();
												}
												else
												{
													if (this.command == "BuyWeaponAmmo")
													{
														Debug.Log("BuyingWeaponAmmo");
														this.PlayAllTweens();
														GUI_Control.menuState = 14;
														this.guiController.BuyWeaponAmmo();
													}
													else
													{
														if (this.command == "BuyAllWeaponAmmo")
														{
															Debug.Log("BuyingAllWeaponAmmo");
															this.PlayAllTweens();
															GUI_Control.menuState = 9;
															// Makes the same BuyWeaponAmmo call as the
															// BuyWeaponAmmo command; the three ammo commands
															// differ only in the menuState written first: 14, 9
															// or 5.
															this.guiController.BuyWeaponAmmo();
														}
														else
														{
															if (this.command == "BuyAllWeaponAmmoAtWpnMenu")
															{
																Debug.Log("BuyingAllWeaponAmmoAtWpnMenu");
																this.PlayAllTweens();
																GUI_Control.menuState = 5;
																this.guiController.BuyWeaponAmmo();
															}
															else
															{
																if (this.command == "GoToGetCoinsMenu")
																{
																	Debug.Log("GetMoreCoins");
																	this.PlayAllTweens();
																	GUI_Control.menuState = 4;
																	this.guiController.BuyingCoins();
																}
																else
																{
																	if (this.command == "GoToShopArbitrary")
																	{
																		Debug.Log("GoToShop");
																		this.PlayAllTweens();
																		// Calls no GUI_Control method. Instead it finds the
																		// back button under menuPanels[4] at the path
																		// Container_MainShop/Btn_Back and runs its
																		// MyBackWas, so that path must exist under that
																		// panel.
																		GUI_Control.menuState = 4;
																		((GUI_BackBtn) this.guiController.menuPanels[4].transform.Find("Container_MainShop/Btn_Back").gameObject.GetComponent(typeof(GUI_BackBtn))).MyBackWas();
																	}
																	else
																	{
																		if (this.command == "SkipMission")
																		{
																			this.PlayAllTweens();
																			GUI_Control.menuState = 24;
																			this.guiController.SkipMission();
																		}
																		else
																		{
																			if (this.command == "SkipMissionAtFinish")
																			{
																				this.PlayAllTweens();
																				// Makes the same SkipMission call as the SkipMission
																				// command, with menuState 9 instead of 24.
																				GUI_Control.menuState = 9;
																				this.guiController.SkipMission();
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the forward tween on rusrPanel, then on previousPanel, nextPanel, additionalNextPanel,
	/// backgroundPanel and additionalPanel in that order, each only if assigned. Every assigned
	/// panel needs a UIPlayTween component.
	/// </summary>
	public virtual void PlayAllTweens()
	{
		UIPlayTween tween1 = (UIPlayTween) this.rusrPanel.GetComponent(typeof(UIPlayTween));
		UIPlayTween tween2 = null;
		UIPlayTween tween3 = null;
		UIPlayTween tween4 = null;
		UIPlayTween tween5 = null;
		// Play(true) runs the tween forward.
		tween1.Play(true);
		
		if (this.previousPanel)
		{
			tween2 = (UIPlayTween) this.previousPanel.GetComponent(typeof(UIPlayTween));
			tween2.Play(true);
		}
		
		if (this.nextPanel)
		{
			tween3 = (UIPlayTween) this.nextPanel.GetComponent(typeof(UIPlayTween));
			tween3.Play(true);
		}
		
		if (this.additionalNextPanel)
		{
			tween5 = (UIPlayTween) this.additionalNextPanel.GetComponent(typeof(UIPlayTween));
			tween5.Play(true);
		}
		
		if (this.backgroundPanel)
		{
			tween4 = (UIPlayTween) this.backgroundPanel.GetComponent(typeof(UIPlayTween));
			tween4.Play(true);
		}
		
		if (this.additionalPanel)
		{
			UIPlayTween tween6 = (UIPlayTween) this.additionalPanel.GetComponent(typeof(UIPlayTween));
			tween6.Play(true);
		}
	}

	public virtual void Main()
	{
	}
}
