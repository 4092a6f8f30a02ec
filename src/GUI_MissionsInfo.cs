/*
 * Scrolls this label and otherLabel leftward across a clip background as a continuous ticker, with
 * each label jumping behind the other when it leaves on the left. UpdateWidths toggles between
 * showing and hiding. Showing measures all three widget bounds, places this label just right of
 * the clip and otherLabel right after it, then starts scrolling one frame later. Hiding moves both
 * labels to world x 100. UpdateWidthsOnTextUpdate only re-measures the widths, and Update uses
 * them for the wrap tests. All placement is relative to world x 0. With a clip half-width of 2 and
 * a text half-width of 1, this label starts at x 3 and wraps once x drops below -3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using System;
[Serializable]
public class GUI_MissionsInfo : MonoBehaviour
{
	public float scrollSpeed;
	private float textHalfWidth;
	private float othersTextHalfWidth;
	public Transform otherLabel;
	public Transform clipBackground;
	private bool doScroll;
	private float clipBackgroundHalfWidth;
	private bool visible;
	public virtual void UpdateWidths()
	{
		// Scrolling is halted first, so Update does not move the labels during the frame the
		// coroutine uses to reposition them.
		doScroll = false;
		StartCoroutine(DoUpdateWidths());
	}

	public virtual IEnumerator DoUpdateWidths()
	{
		if (!visible)
		{
			var myBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
			var othersBounds = NGUIMath.CalculateAbsoluteWidgetBounds(otherLabel);
			var clipBackgroundBounds = NGUIMath.CalculateAbsoluteWidgetBounds(clipBackground);
			textHalfWidth = myBounds.extents.x;
			othersTextHalfWidth = othersBounds.extents.x;
			clipBackgroundHalfWidth = clipBackgroundBounds.extents.x;
			var position1 = transform.position;
			position1.x = textHalfWidth + clipBackgroundHalfWidth;
			transform.position = position1;
			var otherPosition1 = otherLabel.position;
			otherPosition1.x = transform.position.x + textHalfWidth + othersTextHalfWidth;
			otherLabel.position = otherPosition1;
			visible = true;
			// Scrolling resumes only one frame after the labels are placed.
			yield return null;
			doScroll = true;
		}
		else
		{
			visible = false;
			var position2 = transform.position;
			// Both labels are moved to world x 100 to take them out of view, and scrolling stays
			// off until the next show.
			position2.x = 100;
			transform.position = position2;
			var otherPosition2 = otherLabel.position;
			otherPosition2.x = 100;
			otherLabel.position = otherPosition2;
		}
	}

	/// <summary>
	/// Refreshes the cached half-widths after text changes without moving anything, so the next
	/// wrap test uses the new sizes.
	/// </summary>
	public virtual void UpdateWidthsOnTextUpdate()
	{
		var myBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		var othersBounds = NGUIMath.CalculateAbsoluteWidgetBounds(otherLabel);
		var clipBackgroundBounds = NGUIMath.CalculateAbsoluteWidgetBounds(clipBackground);
		textHalfWidth = myBounds.extents.x;
		othersTextHalfWidth = othersBounds.extents.x;
		clipBackgroundHalfWidth = clipBackgroundBounds.extents.x;
	}

	public virtual void Update()
	{
		if (visible && doScroll)
		{
			var localPos = transform.localPosition;
			// Movement is applied in local space using RealTime.deltaTime rather than
			// Time.deltaTime, while the wrap tests below compare world positions.
			localPos.x = transform.localPosition.x - RealTime.deltaTime * scrollSpeed;
			transform.localPosition = localPos;
			{
				localPos = otherLabel.localPosition;
				localPos.x = otherLabel.localPosition.x - RealTime.deltaTime * scrollSpeed;
				otherLabel.localPosition = localPos;
			}
			// This fires when the label's right edge has passed the clip's left edge, and the
			// label is then placed directly after otherLabel.
			if (transform.position.x < - (clipBackgroundHalfWidth + textHalfWidth))
			{
				var myPosition = transform.position;
				myPosition.x = otherLabel.position.x + textHalfWidth + othersTextHalfWidth;
				transform.position = myPosition;
			}
			// This is the same wrap for otherLabel, which is placed after this label. Because this
			// label may have just moved, this check uses its updated position.
			if (otherLabel.position.x < - (clipBackgroundHalfWidth + othersTextHalfWidth))
			{
				var otherPosition = otherLabel.position;
				otherPosition.x = transform.position.x + textHalfWidth + othersTextHalfWidth;
				otherLabel.position = otherPosition;
			}
		}
	}

	public virtual void Main()
	{
	}
}
