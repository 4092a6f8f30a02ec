// Stand-in for the video-ad service's manager object: a video shows at once and is reported
// finished, and a rewarded one pays its reward through the game's callbacks.
using UnityEngine;

public class AdColonyManager : MonoBehaviour
{
    public int rewardCoins = 50;
    public int rewardKits = 1;
    // The free-stuff buttons' labels, and the countdown's watch-a-video button (set in the scene).
    public UILabel freeCoinsLabel;
    public UILabel freeKitsLabel;
    public GameObject continueVideoButton;
    public GameObject continueAtDialogButton;
    // Kits the player lacks for the continue on offer; a video makes up for them.
    public int continueKitsMissing;

    GameObject Game { get { return GameObject.Find("GUI_Control"); } }

    public void WaitAndSetLabels(int delay)
    {
        if (freeCoinsLabel != null) freeCoinsLabel.text = "WATCH A VIDEO" + "\n" + "+" + rewardCoins + " COINS";
        if (freeKitsLabel != null) freeKitsLabel.text = "WATCH A VIDEO" + "\n" + "+" + rewardKits + " REPAIR KIT";
    }

    // An interstitial video after a game.
    public void PlayVideoAd() { Game.SendMessage("FinishedVideoAd", true); }

    public void PlayVideoForCoins()
    {
        Game.SendMessage("FinishedVideoAd", true);
        Game.SendMessage("IncreaseCoinsFromAdColony", rewardCoins);
    }

    public void PlayVideoForKits()
    {
        Game.SendMessage("FinishedVideoAd", true);
        Game.SendMessage("IncreaseRpkitsFromAdColony", rewardKits);
    }

    public void CheckIfV4vCAvailableForContinueCountdown(int missingKits)
    {
        continueKitsMissing = missingKits;
        if (continueVideoButton != null) continueVideoButton.SetActive(missingKits > 0);
    }

    public void CheckIfV4vCAvailableForContinue()
    {
        if (continueAtDialogButton != null) continueAtDialogButton.SetActive(true);
    }

    // The countdown's video: it stops the countdown, plays, and pays the missing kits.
    public void PlayVideoForContinueAtCountdown()
    {
        if (continueVideoButton != null) continueVideoButton.SetActive(false);
        Game.SendMessage("GettingContinueFromVideoAtCountdown");
        Game.SendMessage("FinishedVideoAd", true);
        Game.SendMessage("IncreaseRpkitsFromAdColony", Mathf.Max(continueKitsMissing, 1));
    }

    public void PlayVideoForContinue()
    {
        if (continueAtDialogButton != null) continueAtDialogButton.SetActive(false);
        Game.SendMessage("GettingContinueFromVideo");
        Game.SendMessage("FinishedVideoAd", true);
        Game.SendMessage("IncreaseRpkitsFromAdColony", Mathf.Max(continueKitsMissing, 1));
    }
}
