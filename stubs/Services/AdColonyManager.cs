// Stand-in for the video-ad service's manager object.
using UnityEngine;

public class AdColonyManager : MonoBehaviour
{
    // Kits the player lacks for the continue on the open countdown; a video can make up for them.
    public int continueKitsMissing;

    public void WaitAndSetLabels(int delay) { }

    public void CheckIfV4vCAvailableForContinueCountdown(int missingKits) { continueKitsMissing = missingKits; }
}
