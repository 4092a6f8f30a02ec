/*
 * Configures the shared rusrPanel for one caller. SetRUSure writes this object's headline, yes
 * command and panel references onto the GUI_RUSR_Yes component of that panel's Yes button, so
 * whichever caller ran SetRUSure last decides what Yes does.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_RUSR_Calling : MonoBehaviour
{
    public string yesCommand;
    public GameObject thisPanel;
    public GameObject backgroundPanel;
    public GameObject additionalPanel;
    public GameObject nextPanel;
    public GameObject additionalNextPanel;

    public GameObject rusrPanel;
    public GameObject rusrHeadlineLabel;

    public string headline;

    public int thisMenuState;

    private GameObject yesButton;

    public void Start()
    {
        // Found by path under rusrPanel in Start, so SetRUSure must not be called before Start has
        // run.
        yesButton = rusrPanel.transform.Find("Bkgnd_R.U.SureBody/Btn_Yes").gameObject;
    }

    public void SetRUSure()
    {
        ((UILabel)rusrHeadlineLabel.GetComponent(typeof(UILabel))).text = headline;
        
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).command = yesCommand;
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).previousPanel = thisPanel;
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).nextPanel = nextPanel;
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).backgroundPanel = backgroundPanel;
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).additionalPanel = additionalPanel;
        ((GUI_RUSR_Yes)yesButton.GetComponent(typeof(GUI_RUSR_Yes))).additionalNextPanel = additionalNextPanel;
        
    }
}
