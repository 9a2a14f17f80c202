// Replacement for Google Cardboard's CardboardHead: only what the game's scripts call.
using UnityEngine;

/// <summary>
/// Head tracking switch. There is no headset here: the host turns the head itself, and
/// trackRotation only keeps the state the game sets.
/// </summary>
public class CardboardHead : MonoBehaviour
{
    public bool trackRotation = true;
}
