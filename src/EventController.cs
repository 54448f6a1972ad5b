/*
 * Runs a surprise scare while the player stays inside this trigger: a random roll scaled by
 * difficulty decides whether it fires, then it plays an animation, a sound or a flickering TV
 * depending on the event kind, and passes fear and monster interest to the player. SetPlayer must
 * be called first, because nothing fires while the player reference is null. After firing, the
 * event stays quiet until the player leaves the trigger or, for reusable events, until
 * IntervalScare seconds pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* Comportamiento de eventos sorpresa */

[RequireComponent(typeof(Animator), typeof(AudioSource))]
public class EventController : MonoBehaviour
{
    public byte EventIndex;

    public bool LoopAnim = true;

    [Header("Only event floor")]
    public bool IsFloor;

    public AudioClip[] Sounds;

    [Header("Only event TV")]
    public bool IsTV;

    public MeshRenderer TVRender;
    public Light TVLight1;
    public Light TVLight2;
    
    public Texture[] Textures;

    [Header("Only event window")]
    public bool IsWindow;
    
    public EventProperties Properties;

    /// <summary>
    /// Set to false to switch the event off; OnTriggerStay checks it before rolling.
    /// </summary>
    [HideInInspector] public bool Active = true;

    /* Private */
    private Animator animator;
    private AudioSource audioSource;
    private GameStatus gameStatus;

    private PlayerController player;
    private Vector3 respawnPoint;

    private bool scaring = false;

    private bool canScare = true;
    private bool playAnim = true;

    private bool textureTV1 = true;
    private bool runCoroutine = true;

    /* Importante para reaparecer en el mismo punto si muere */
    [HideInInspector] public Vector3 RespawnPoint { get { return respawnPoint; } }

    [HideInInspector]
    public bool Scaring
    {
        get { return scaring; }
        // Only a false value has any effect: it ends the scare and stops the sound, while
        // assigning true is ignored.
        set
        {
            if (!value)
            {
                scaring = false;
                audioSource.Stop();
            }
        }
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;

        // Captured once in Start, so later movement of the object does not change the respawn
        // point.
        respawnPoint = transform.position;
    }

    public void SetPlayer(PlayerController Player)
    {
        player = Player;
    }

    private void OnTriggerStay(Collider other)
    {
        // Runs on every physics step while the player remains inside, so a failed roll is simply
        // tried again on the next step; only a successful one sets canScare to false.
        if (player != null && player.Life > 0 && Active && other.tag == "Player" && Vector3.Distance(transform.position, player.transform.position) <= Properties.DistanceToScare && canScare)
        {
            float multiplierDifficulty = 1;

            if (gameStatus.File.Difficulty == GameFile.DifficultyLevel.Easy)
                multiplierDifficulty = .5f;
            else if (gameStatus.File.Difficulty == GameFile.DifficultyLevel.Hard)
                multiplierDifficulty = 1.2f;

            // The int overload of Random.Range returns 1 to 99 here. With PercentRun 40 the
            // threshold is 20 on Easy, 48 on Hard and 40 otherwise.
            if (Random.Range(1, 100) <= Properties.PercentRun * multiplierDifficulty)
            {
                scaring = true;

                if (!IsFloor && !IsTV)
                {
                    // Looping events hold the Run bool until the player exits; one-shot events use
                    // triggers guarded by playAnim.
                    if (LoopAnim)
                    {
                        animator.SetBool("Run", true);
                    }
                    else if(playAnim)
                    {
                        if (IsWindow)
                        {
                            // Each trigger has about a quarter chance; the int Range gives a
                            // roll of 0 to 99.
                            float random = Random.Range(0, 100);

                            if (random <= 25)
                            {
                                animator.SetTrigger("Run1");
                            }
                            else if (random <= 50)
                            {
                                animator.SetTrigger("Run2");
                            }
                            else if (random <= 75)
                            {
                                animator.SetTrigger("Run3");
                            }
                            else
                            {
                                animator.SetTrigger("Run4");
                            }
                        }
                        else
                        {
                            animator.SetTrigger("Run");
                            // Keeps the Run trigger from firing again until OnTriggerExit resets
                            // playAnim; the window branch never clears it.
                            playAnim = false;
                        }
                    }
                }

                if (Properties.Fear != EventProperties.FearEvent.None)
                {
                    player.Scare((int)Properties.Fear, false, EventIndex);
                }
                
                if(Properties.InterestMonster != EventProperties.InterestMonsterEvent.None)
                    player.ModifyInterestMonster((int)Properties.InterestMonster / 10f, Properties.IntervalScare);

                canScare = false;

                if (IsFloor)
                {
                    // Floor events pick one clip at random; the int overload excludes
                    // Sounds.Length, so the index stays inside the array.
                    audioSource.clip = Sounds[Random.Range(0, Sounds.Length)];
                }

                audioSource.Play();

                // runCoroutine keeps a single channel-flicker loop running even when the scare
                // fires again.
                if (IsTV && runCoroutine)
                {
                    TVLight2.intensity = 7;

                    StartCoroutine(ChangeChannelTV(Random.Range(.05f, .2f)));
                    runCoroutine = false;
                }

                // Non-reusable events are re-armed only through OnTriggerExit.
                if(Properties.Reusable)
                    StartCoroutine(WaitToScare(Properties.IntervalScare));
            }

        }
    }
    private IEnumerator WaitToScare(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        canScare = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            scaring = false;
            // Leaving always re-arms the event, even while a reusable interval is still pending.
            canScare = true;

            if (!IsFloor && !IsTV)
            {
                if (LoopAnim)
                {
                    animator.SetBool("Run", false);
                }
                else
                {
                    playAnim = true;
                }
            }
        }
    }
    /// <summary>
    /// Swaps the TV between the two textures and sets a random intensity on the first light,
    /// rescheduling itself every 0.05 to 0.2 seconds while scaring stays true. Once the scare ends,
    /// it turns that light off and sets runCoroutine back to true so the next scare can restart the
    /// loop.
    /// </summary>
    private IEnumerator ChangeChannelTV(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        if (scaring)
        {
            if (textureTV1)
            {
                TVRender.material.mainTexture = Textures[0];
                textureTV1 = false;
            }
            else
            {
                TVRender.material.mainTexture = Textures[1];
                textureTV1 = true;
            }

            TVLight1.intensity = Random.Range(7f, 15f);

            StartCoroutine(ChangeChannelTV(Random.Range(.05f, .2f)));
        }
        else
        {
            TVLight1.intensity = 0;
            runCoroutine = true;
        }
    }
}
