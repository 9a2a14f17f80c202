// Replacement for the Oculus integration's OVRManager: only what the game's scripts call.
using UnityEngine;

public static class OVRManager
{
    /// <summary>The headset's confirm-quit dialog; here the application quits at once.</summary>
    public static void PlatformUIConfirmQuit()
    {
        Application.Quit();
    }
}
