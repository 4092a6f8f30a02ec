/*
 * Runs a timed countdown during mine placement and keeps each active mine's SphereCollider doubled
 * in radius while the countdown lasts. CountDown starts ActivateTutorialHand alongside itself and
 * then ticks the label once per second. Both coroutines stop early when Gameplay.stopWhiles is set
 * or Cannon.placedMines reaches 5. Each coroutine raises GUI_Control.whiles before it waits and
 * lowers it again afterwards. When the countdown ends, it plays the panel's UIPlayTween in reverse
 * and halves the radii again. Awake must run first because it fetches the tweeners and label from
 * this same GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class GUI_MinesCountdown : MonoBehaviour
{
	public GameObject myPanel;
	private UITweener alphaTweener;
	private UITweener scaleTweener;
	private UILabel timeLabel;
	public GameObject tutorialHand;
	public virtual  void Awake()
	{
		// The casts to TweenAlpha, TweenScale and UILabel throw if a component of another type is
		// found, and a missing component leaves the field null.
		alphaTweener = (TweenAlpha) gameObject.GetComponent(typeof(TweenAlpha));
		scaleTweener = (TweenScale) gameObject.GetComponent(typeof(TweenScale));
		timeLabel = (UILabel) gameObject.GetComponent(typeof(UILabel));
	}

	public virtual IEnumerator CountDown()
	{
		StartCoroutine(ActivateTutorialHand());
		{
			// The radius is doubled only for mines that are active at this moment, and the loop at
			// the end halves it for mines active then.
			foreach (GameObject mine in SpajzSystem.existingMines)
			{
				if (mine.activeSelf)
				{
					((SphereCollider) mine.GetComponent(typeof(SphereCollider))).radius = ((SphereCollider) mine.GetComponent(typeof(SphereCollider))).radius * 2;
				}
			}
		}
		// The label shows 5, 4, 3, 2, 1 and 0 in turn, one second apart, so a full run takes about
		// six seconds.
		int countdownTime = 5;
		float timeSecond = 0;
		timeLabel.text = countdownTime.ToString();
		if (!Gameplay.stopWhiles)
		{
			alphaTweener.Play(true);
			scaleTweener.PlayForward();
		}
		// This adds one for the outer loop, and each pass adds two for its two inner waits, with a
		// matching decrement after each wait.
		GUI_Control.whiles++;
		while (countdownTime >= 0 && !Gameplay.stopWhiles && Cannon.placedMines < 5)
		{
			GUI_Control.whiles += 2;
			// The first half second of each tick waits before the fade-out starts.
			while (!(timeSecond >= 0.5f) && !Gameplay.stopWhiles && Cannon.placedMines < 5)
			{
				timeSecond += Time.deltaTime;
				yield return null;
			}
			GUI_Control.whiles--;
			alphaTweener.Play(false);
			while (!(timeSecond >= 1) && !Gameplay.stopWhiles && Cannon.placedMines < 5)
			{
				timeSecond += Time.deltaTime;
				yield return null;
			}
			GUI_Control.whiles--;
			// Subtracting 1 instead of resetting to zero keeps the frame overshoot, so 1.03
			// becomes 0.03 and ticks do not drift.
			timeSecond -= 1;
			countdownTime--;
			// Once the count falls below zero, the label keeps showing 0 and the outer loop ends.
			if (countdownTime >= 0)
			{
				timeLabel.text = countdownTime.ToString();
				alphaTweener.Play(true);
				scaleTweener.ResetToBeginning();
				scaleTweener.PlayForward();
			}
			yield return null;
		}
		GUI_Control.whiles--;
		((UIPlayTween) myPanel.GetComponent(typeof(UIPlayTween))).Play(false);
		{
			foreach (GameObject mine in SpajzSystem.existingMines)
			{
				if (mine.activeSelf)
				{
					((SphereCollider) mine.GetComponent(typeof(SphereCollider))).radius = ((SphereCollider) mine.GetComponent(typeof(SphereCollider))).radius / 2;
				}
			}
		}
	}

	/// <summary>
	/// Shows the hand until the number of placed mines differs from the count taken at start, or
	/// until the stop or five-mine condition holds.
	/// </summary>
	public virtual IEnumerator ActivateTutorialHand()
	{
		int currentMines = Cannon.placedMines;
		tutorialHand.SetActive(true);
		GUI_Control.whiles++;
		while (Cannon.placedMines == currentMines && !Gameplay.stopWhiles && Cannon.placedMines < 5)
		{
			yield return null;
		}
		GUI_Control.whiles--;
		tutorialHand.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
