// Stand-in for the video-ad service's manager object.
using UnityEngine;

public class AdColonyManager : MonoBehaviour
{
    public void WaitAndSetLabels(int delay) { }
}
