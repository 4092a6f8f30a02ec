// Stand-in for the social sharing service's manager object.
using UnityEngine;

public class SocialManager : MonoBehaviour
{
}
