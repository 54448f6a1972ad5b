/*
 * Handles a door that opens once: both opening paths play the Open animation, drop the blocking
 * collider, clear the locked flag and uncover the rooms on either side, then enable a barrier
 * collider three seconds later. Unlocked also plays the door sound, records the door in the saved
 * game file, checks for the Traveler achievement and starts the cutscene for the gold key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Keys = KeySpawn.Keys;

/* Comportamiento de la puerta */

[RequireComponent(typeof(Animator), typeof(AudioSource))]
public class DoorController : MonoBehaviour
{
    /// <summary>
    /// Position of this door in the saved OpenedDoors array, so it must lie inside that array's
    /// bounds.
    /// </summary>
    public byte Index;
    public sbyte RoomIndex1;
    /// <summary>
    /// -1 means the door borders only one room, so no second cover is removed.
    /// </summary>
    public sbyte RoomIndex2 = -1;

    public Keys KeyToUnlocked;

    public float DistanceOffInfo = 1.8f;

    public BoxCollider DoorCollider;
    public BoxCollider BarrierCollider;

    public Material DefaultMaterial;
    public Material OutlineMaterial;
    public Renderer FrameRenderer;

    /* Private */
    private LevelManager levelManager;
    private bool locked = true;

    [HideInInspector] public bool Locked { get { return locked; } }

    private void Start()
    {
        levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
    }

    /* Abre la puerta */
    public void OpenDoor()
    {
        // Only the first call acts; once locked is false, both OpenDoor and Unlocked do nothing.
        if (locked)
        {
            GetComponent<Animator>().SetTrigger("Open");
            DoorCollider.enabled = false;

            locked = false;

            // Looked up again here in case this runs before Start has filled the field.
            if(levelManager == null)
                levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;

            levelManager.DisableRoomCover(RoomIndex1);

            if (RoomIndex2 != -1)
            {
                levelManager.DisableRoomCover(RoomIndex2);
            }

            StartCoroutine(WaitToOpened());
        }
    }
    /* Desbloquea la puerta */
    public void Unlocked()
    {
        if (locked)
        {
            GetComponent<Animator>().SetTrigger("Open");
            GetComponent<AudioSource>().Play();
            DoorCollider.enabled = false;            

            locked = false;

            GameStatus gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;

            /* Comprueba si es la última puerta desbloqueada */
            gameStatus.File.OpenedDoors[Index] = true;

            // The achievement fires only when the scan reaches the last entry without meeting a
            // closed door; e.g. [true, true, false] breaks at index 2, while [true, true, true]
            // reaches index 2 and grants it. An empty array skips the loop.
            for (byte i = 0; i <= gameStatus.File.OpenedDoors.Length - 1; i++)
            {
                if (!gameStatus.File.OpenedDoors[i])
                {
                    break;
                }
                else if (i == gameStatus.File.OpenedDoors.Length - 1)
                {
                    AchievementController.Traveler(true);
                }
            }

            if (levelManager == null)
                levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;

            levelManager.DisableRoomCover(RoomIndex1);

            if (RoomIndex2 != -1)
            {
                levelManager.DisableRoomCover(RoomIndex2);
            }

            // Opening the gold-key door starts the cutscene with Intro turned off.
            if (KeyToUnlocked == Keys.Gold)
            {
                CutsceneController cutsceneController = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;

                cutsceneController.Intro = false;
                cutsceneController.Run = true;
            }

            StartCoroutine(WaitToOpened());
        }
    }
    private IEnumerator WaitToOpened()
    {
        // The barrier collider comes on three seconds after the door starts opening.
        yield return new WaitForSeconds(3);
        BarrierCollider.enabled = true;
    }

    /* Cambia al material outline */
    public void ChangeMaterial(bool Outline)
    {
        if (Outline)
        {
            FrameRenderer.material = OutlineMaterial;
        }
        else
        {
            FrameRenderer.material = DefaultMaterial;
        }
    }
}
