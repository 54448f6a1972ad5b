/*
 * When an object tagged Item enters the trigger, lights the fire, removes the fog and the hiding
 * collider, and records the secret wall as unlocked in the saved game file.
 */
using UnityEngine;

/* Destruye la niebla y muestra los secretos */

public class FireplaceController : MonoBehaviour
{
    public byte Index;

    public BoxCollider ColliderHide;
    public GameObject Warfog;
    public Light LlightFire;
    public ParticleSystem Ffire;

    private GameStatus gameStatus;

    private void Start()
    {
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Item")
        {
            LlightFire.gameObject.SetActive(true);
            Ffire.gameObject.SetActive(true);
            ColliderHide.enabled = false;
            Warfog.SetActive(false);

            // Index must lie inside the bounds of UnlockedSecretsWalls.
            gameStatus.File.UnlockedSecretsWalls[Index] = true;
        }
    }
}
