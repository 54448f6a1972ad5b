using UnityEngine;

[RequireComponent(typeof(Animator))]
public class StairsController : MonoBehaviour
{
    /// <summary>
    /// Both ends of one staircase carry the same ID, each in its own scene.
    /// </summary>
    public sbyte LocalIDStairs;
    public bool StairsUp;
    public GameStatus.Locations Location;
    public Transform SpawnPointUp;
    public Transform SpawnPointDown;

    private bool active = true;
    private GameStatus gameStatus;

    void Start()
    {
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;
    }

    public void ActiveStairs(bool Active)
    {
        active = Active;
    }

    public void StartAction()
    {
        GetComponent<Animator>().SetTrigger("Intro");
    }

    /// <summary>
    /// The player on the stairs goes to their location and arrives at the other end.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (active && other.tag == "Player")
        {
            gameStatus.EntranceID = LocalIDStairs;
            gameStatus.Teleport(Location);
        }
    }
}
