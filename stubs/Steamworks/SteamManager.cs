// Stand-in for Steamworks.NET's SteamManager component: the Steam client is not running here, so Steam never initialises.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}
