/*
 * Holds a lamp's ID and the point where the player spawns at it.
 */
using UnityEngine;

public class LampController : MonoBehaviour
{
    public byte ID;
    public Transform SpawnPlayer;
}
