// Stand-in for the in-app billing service's manager object.
using UnityEngine;

public class UnibillManager : MonoBehaviour
{
}
