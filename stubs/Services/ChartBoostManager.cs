// Stand-in for the interstitial-ad service's manager object. It also keeps the buttons that answer
// the device's back key (AddMeToBacks) and passes the key to them.
using System.Collections.Generic;
using UnityEngine;

public class ChartBoostManager : MonoBehaviour
{
    public List<GameObject> backs = new List<GameObject>();

    public void AddMeToBacks(Object button) { backs.Add((GameObject)button); }

    // The device's back key: each registered button that is shown and whose collider is on clicks itself.
    public void BackKey()
    {
        foreach (GameObject b in backs.ToArray())
            if (b != null && b.activeInHierarchy) b.SendMessage("GoBack", SendMessageOptions.DontRequireReceiver);
    }
}
