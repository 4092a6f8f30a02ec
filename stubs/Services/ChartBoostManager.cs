// Stand-in for the interstitial-ad service's manager object. It also keeps the buttons that answer
// the device's back key (AddMeToBacks) and passes the key to them.
using System.Collections.Generic;
using UnityEngine;

public class ChartBoostManager : MonoBehaviour
{
    public List<GameObject> backs = new List<GameObject>();

    public void AddMeToBacks(Object button) { backs.Add((GameObject)button); }

    // An interstitial shows at once and is reported finished.
    public void ShowInterstitial() { GameObject.Find("GUI_Control").SendMessage("ChartboostFinished"); }

    // The device's back key goes to the registered button on the frontmost panel (the deepest
    // UIPanel depth) that is shown and takes taps; it clicks itself if its back handling is on.
    public void BackKey()
    {
        GameObject front = null;
        int frontDepth = int.MinValue;
        foreach (GameObject b in backs)
        {
            if (b == null || !b.activeInHierarchy || b.collider == null || !b.collider.enabled) continue;
            int depth = 0;
            for (Transform t = b.transform; t != null; t = t.parent)
                if (t.GetComponent<UIPanel>() != null) { depth = t.GetComponent<UIPanel>().depth; break; }
            if (depth >= frontDepth) { front = b; frontDepth = depth; }
        }
        if (front != null) front.SendMessage("GoBack", SendMessageOptions.DontRequireReceiver);
    }
}
