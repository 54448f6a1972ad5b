using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float Life = 100;

    /// <summary>
    /// Strach od 0 do 1.
    /// </summary>
    [HideInInspector]
    public float ScareLevel { get { return scareLevel; } }

    [HideInInspector]
    public bool Scared { get { return scareLevel > 0; } }

    /// <summary>
    /// Mnożnik zasięgu, w którym potwory zauważają gracza; 1 w spoczynku.
    /// </summary>
    [HideInInspector]
    public float InterestMultiplier { get { return interestMultiplier; } }

    /// <summary>
    /// Rzucone kule; BallLighter.Index to numer miejsca.
    /// </summary>
    [HideInInspector]
    public BallLighter[] Balls = new BallLighter[3];

    private float scareLevel;
    private float interestMultiplier = 1;
    private Coroutine interestCoroutine;
    /// <summary>
    /// How much ScareLevel falls per second.
    /// </summary>
    private float calmSpeed = 0.1f;

    void Start()
    {
        // Monsters and events read the player, so it hands itself to each of them.
        foreach (MonsterController monster in FindObjectsOfType(typeof(MonsterController)) as MonsterController[])
            monster.SetPlayer(this);

        foreach (EventController scareEvent in FindObjectsOfType(typeof(EventController)) as EventController[])
            scareEvent.SetPlayer(this);
    }

    void Update()
    {
        scareLevel = Mathf.Clamp(scareLevel - calmSpeed * Time.deltaTime, 0, 1);
    }

    /// <summary>
    /// Fear 100 fills ScareLevel. A monster's scare also takes the fear off Life, and the player dies
    /// when Life reaches 0.
    /// </summary>
    public void Scare(float Fear, bool ByMonster, byte Index)
    {
        scareLevel = Mathf.Clamp(scareLevel + Fear / 100f, 0, 1);

        if (ByMonster && Life > 0)
        {
            Life -= Fear;

            if (Life <= 0)
            {
                Life = 0;
                (FindObjectOfType(typeof(LevelManager)) as LevelManager).KillPlayer();
            }
        }
    }

    public void ModifyInterestMonster(float Multiplier, float Seconds)
    {
        interestMultiplier = Multiplier;

        if (interestCoroutine != null)
            StopCoroutine(interestCoroutine);

        interestCoroutine = StartCoroutine(ResetInterest(Seconds));
    }

    IEnumerator ResetInterest(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        interestMultiplier = 1;
    }

    public void RemoveBall(byte Index)
    {
        Balls[Index] = null;
    }
}
