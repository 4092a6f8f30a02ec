/*
 * Shop tab button. When packages is not empty, a click hides every object under scrollPanel that
 * has a BoxCollider, shows this tab's packages and reruns the auto scroll setup. In every case it
 * then plays the forward tween of each container and flips escapeActive on up to two back buttons.
 * Start must run first, because it finds the GUI_AutoScroll two parents up.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_ShopMenu : MonoBehaviour
{
	public GameObject[] containers;

	public GameObject[] packages;

	public GUI_AutoScroll scrollMasterAutoScroll;

	public GameObject scrollPanel;

	public GameObject relevantBackBtn;

	public GameObject alternateBackBtn;

	public virtual void Start()
	{
		this.scrollMasterAutoScroll = (GUI_AutoScroll) this.transform.parent.parent.Find("Container_ScrollView/Bkgnd_ScrollView").gameObject.GetComponent(typeof(GUI_AutoScroll));
	}

	public virtual void OnClick()
	{
		if (((System.Array)this.packages).Length > 0)
		{
			BoxCollider[] colliders = null;
			// Passing true includes inactive children, so packages hidden by another tab are found
			// as well.
			colliders = this.scrollPanel.GetComponentsInChildren<BoxCollider>(true);
			int i = 0;
			BoxCollider[] colliderArray = colliders;
			int colliderCount = ((System.Array)colliderArray).Length;
			while (i < colliderCount)
			{
				// scrollPanel itself stays active even if it has a collider of its own.
				if (colliderArray[i].gameObject != this.scrollPanel)
				{
					colliderArray[i].gameObject.SetActive(false);
				}
				i++;
			}
			int j = 0;
			GameObject[] packageArray = this.packages;
			int packageCount = ((System.Array)packageArray).Length;
			while (j < packageCount)
			{
				packageArray[j].SetActive(true);
				j++;
			}
			// Called directly because the auto scroll object is not disabled and re-enabled here.
			this.scrollMasterAutoScroll.OnEnable();
		}
		
		int tweenCounter = 0;
		GameObject[] containerArray = this.containers;
		int containerCount = ((System.Array)containerArray).Length;
		while (tweenCounter < containerCount)
		{
			UIPlayTween tween = (UIPlayTween) containerArray[tweenCounter].GetComponent(typeof(UIPlayTween));
			tween.Play(true);
			tweenCounter++;
		}
		
		// Each flag is flipped rather than set, so two clicks restore the first state.
		if (this.relevantBackBtn != null)
		{
			((GUI_AndroidBack) this.relevantBackBtn.GetComponent(typeof(GUI_AndroidBack))).escapeActive = !((GUI_AndroidBack) this.relevantBackBtn.GetComponent(typeof(GUI_AndroidBack))).escapeActive;
		}
		
		if (this.alternateBackBtn != null)
		{
			((GUI_AndroidBack) this.alternateBackBtn.GetComponent(typeof(GUI_AndroidBack))).escapeActive = !((GUI_AndroidBack) this.alternateBackBtn.GetComponent(typeof(GUI_AndroidBack))).escapeActive;
		}
	}

	public virtual void Main()
	{
	}
}
