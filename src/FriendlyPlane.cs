/*
 * Tags a friendly plane object with an integer id.
 */
using UnityEngine;

public class FriendlyPlane : MonoBehaviour
{
    public int id;
}
