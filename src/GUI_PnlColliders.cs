/*
 * Switches the colliders listed in collidersInPanel, and with them whether the panel takes input,
 * in step with the panel's fade. EnableColliders and DisableColliders act only when the UIPanel
 * alpha is exactly 1 or alphaIndependent is set. The Absolute pair sets a flag that blocks
 * EnableColliders until EnableCollidersAbsolute clears it. A pending doShowPopup holds the
 * colliders off for one EnableColliders call while it raises the popup. The missions methods move
 * the panel between fixed heights and toggle its first listed object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GUI_PnlColliders : MonoBehaviour
{
    public bool alphaIndependent;
    public bool disableAtStart;
    public bool disableCollidersAtStart;
    public GameObject[] collidersInPanel;

    private UIPanel myAlphaHolder;
    private float myAlpha;
    private bool disabledAbsolute;
    public string doShowPopup;

    public GUI_PnlColliders()
    {
        doShowPopup = string.Empty;
    }

    public void Awake()
    {
        myAlphaHolder = (UIPanel)gameObject.GetComponent(typeof(UIPanel));
    }

    public IEnumerator Start()
    {
        // Waits one frame, so the disabling happens after every object's Start in the first frame
        // has run.
        yield return null;

        if (disableCollidersAtStart)
        {
            for (int i = 0; i < collidersInPanel.Length; i++)
                collidersInPanel[i].collider.enabled = false;
        }

        if (disableAtStart)
            gameObject.SetActive(false);
    }

    public void EnableColliders()
    {
        myAlpha = myAlphaHolder.alpha;        

        if (myAlpha == 1 || alphaIndependent)
        {
            // With a popup pending, this call leaves the colliders off; the block below clears the
            // popup, so the next call enables them.
            if (!disabledAbsolute && doShowPopup == string.Empty)
            {
                for (int i = 0; i < collidersInPanel.Length; i++)
                    collidersInPanel[i].collider.enabled = true;
            }
        }
        if (myAlpha == 1 || alphaIndependent)
        {
            if (doShowPopup != string.Empty)
            {
                if (doShowPopup == "ShopInfo")
                    //Display optic shop Tip
                    ((GUI_Control)GameObject.Find("GUI_Control").GetComponent(typeof(GUI_Control))).shopInfoAvailable = true;

                doShowPopup = string.Empty;
            }
        }

    }

    public void DisableColliders()
    {               
        myAlpha = myAlphaHolder.alpha;

        if (myAlpha == 1 || alphaIndependent)
        {
            for (int i = 0; i < collidersInPanel.Length; i++)
                collidersInPanel[i].collider.enabled = false;
        }
    }

    public void DisableCollidersAbsolute()
    {
        disabledAbsolute = true;

        for (int i = 0; i < collidersInPanel.Length; i++)
            collidersInPanel[i].collider.enabled = false;
    }

    public void EnableCollidersAbsolute()
    {
        disabledAbsolute = false;

        for (int i = 0; i < collidersInPanel.Length; i++)
            collidersInPanel[i].collider.enabled = true;
    }

    public void EnableMissionsExit()
    {
        //Only one is filled for this
        collidersInPanel[0].SetActive(true);
        transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
    }

    public void MissionsForPause()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 51f, transform.localPosition.z);
    }

    public void DisableMissionsExit()
    {
        myAlpha = myAlphaHolder.alpha;

        // This alpha test is the opposite of the others: the exit is hidden whenever the panel is
        // not fully opaque, or always when alphaIndependent is set.
        if (myAlpha < 1 || alphaIndependent)
        {
            collidersInPanel[0].SetActive(false);
            transform.localPosition = new Vector3(transform.localPosition.x, -58.4f, transform.localPosition.z);
        }
    }
}
