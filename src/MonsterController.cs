/*
 * Drives a NavMesh monster that reacts to whatever enters its sphere trigger. A tagged player
 * starts a chase. A tagged item draws it only while no chase is on. With neither, it walks back to
 * the position it started at. Update moves and turns it according to the shared flags chasePlayer,
 * item and scaring, which the trigger callbacks set and clear. Close to the player, Update sets
 * scaring, and OnTriggerStay then frightens the player on a cooldown. The owner calls
 * SetStartParameters and SetPlayer, and the trigger radius follows the player's InterestMultiplier
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(NavMeshAgent))]
public class MonsterController : MonoBehaviour
{
    [HideInInspector]
    public bool MonsterActive 
    { 
        get 
        { 
            return monsterActive; 
        } 

        set 
        { 
            // Only deactivation has side effects: it drops any chase, item and scare, halts both
            // animations and the sound, and puts the Standard shader back on the child renderer.
            monsterActive = value;
            if (!value)
            {
                scaring = false;
                chasePlayer = false;
                item = null;

                // These null checks cover a call that arrives before Start has cached the
                // components, which SetStartParameters can make.
                if (animator != null)
                {
                    animator.SetBool("Scare", false);
                    animator.SetBool("Walk", false);
                }

                if (audioSource != null)
                {
                    audioSource.Stop();
                }

                if (rendererMonster != null)
                {
                    rendererMonster.material.shader = Shader.Find("Standard");
                }
            }
            
        } 
    }

    [HideInInspector]
    public byte MonsterIndex { get { return monsterIndex; } }

    [HideInInspector]
    public sbyte RoomIndex { get { return roomIndex; } }

    [HideInInspector]
    public Vector3 RespawnPoint { get { return respawnPoint; } }

    [HideInInspector]
    public bool Scaring
    {
        get
        {
            return scaring;
        }

        set
        {
            // Only false has an effect; scaring becomes true solely in Update when a chasing
            // monster gets close enough, so assigning true here is ignored.
            if (!value)
            {
                scaring = false;
                audioSource.Stop();
            }    
        }
    }

    /// <summary>
    /// Scales the per-frame Slerp fraction; with LookSpeed 5 at 60 frames per second each frame
    /// closes about 8% of the remaining turn.
    /// </summary>
    public float LookSpeed;
    public MonsterProperties Properties;

    [Header("Outline")]
    public Renderer MonsterRenderer;
    public Material OutlineMaterial;
    public Material DefaultMaterial;

    [Header("Sounds")]
    public AudioClip WalkingSound;
    public AudioClip FrighteningSound;

    //private
    private bool monsterActive = true;
    /// <summary>
    /// Scare cooldown gate, cleared after each scare and set again by WaitToScare once
    /// Properties.IntervalScare seconds have passed.
    /// </summary>
    private bool canScare = true;

    private Animator animator;
    private SphereCollider sphereCollider;
    private NavMeshAgent navAgent;
    private AudioSource audioSource;

    private GameStatus gameStatus;
    private PlayerController player;   
    private Renderer rendererMonster;

    /// <summary>
    /// Taken from the spawn position in Start; Update walks the monster back here whenever it has
    /// nothing to chase.
    /// </summary>
    private Vector3 respawnPoint;

    private byte monsterIndex;
    private sbyte roomIndex;

    private bool scaring;
    private bool chasePlayer;
    private GameObject item;
    /// <summary>
    /// Marks that the path home was already issued, so Update sets it and restarts the walking
    /// sound only once per return trip; every new target clears it.
    /// </summary>
    private bool destinationSetRespawn;

    /// <summary>
    /// The trigger radius as authored, kept so Update can scale from the original value rather than
    /// from an already scaled one.
    /// </summary>
    private float defaultInterest;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        sphereCollider = GetComponent<SphereCollider>();
        audioSource = GetComponent<AudioSource>();
        rendererMonster = GetComponentInChildren<Renderer>();
        navAgent = GetComponent<NavMeshAgent>();

        // Looked up once; OnTriggerStay reads its file's difficulty for each scare.
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;

        respawnPoint = transform.position;
        defaultInterest = sphereCollider.radius;
    }

    /// <summary>
    /// Goes through the MonsterActive property, so a monster placed in an inactive room has its
    /// state and sound cleared at once.
    /// </summary>
    public void SetStartParameters(byte MonsterIndex, sbyte RoomIndex, bool RoomActive)
    {
        monsterIndex = MonsterIndex;
        roomIndex = RoomIndex;
        MonsterActive = RoomActive;
    }

    public void SetPlayer(PlayerController Player)
    {
        player = Player;
    }

    void OnTriggerEnter(Collider other)
    {
        if (MonsterActive)
        {
            if (animator != null)
            {
                if (other.tag == "Player")
                {
                    item = null;
                    chasePlayer = true;
                    // Clearing the flag lets Update issue a new path home once the player leaves.
                    destinationSetRespawn = false;

                    animator.enabled = true;
                    audioSource.clip = WalkingSound;
                    audioSource.loop = true;
                    audioSource.Play();
                    // This sets the path once; while chasing, Update resets the destination to the
                    // player's current position every frame.
                    navAgent.SetDestination(player.transform.position);
                    navAgent.isStopped = false;
                    animator.SetBool("Walk", true);

                    if (audioSource.clip != WalkingSound)
                    {
                        audioSource.Stop();
                        audioSource.clip = WalkingSound;
                        audioSource.loop = true;
                        audioSource.Play();
                    }
                    else
                    {
                        audioSource.Play();
                    }
                }
                else if (other.tag == "Item" && !chasePlayer)
                {
                    // The destination is the item's position at the moment it entered; Update only
                    // turns toward the item afterwards and never moves the destination with it.
                    item = other.gameObject;
                    animator.enabled = true;
                    audioSource.clip = WalkingSound;
                    audioSource.loop = true;
                    audioSource.Play();
                    destinationSetRespawn = false;
                    navAgent.SetDestination(item.transform.position);
                    navAgent.isStopped = false;
                    animator.SetBool("Walk", true);

                    if (audioSource.clip != WalkingSound)
                    {
                        audioSource.Stop();
                        audioSource.clip = WalkingSound;
                        audioSource.loop = true;
                        audioSource.Play();
                    }
                    else
                    {
                        audioSource.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike enter and stay, leaving runs even when inactive, so exit always drops the chase and
    /// restores the normal look; only an active monster starts walking again.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            scaring = false;
            chasePlayer = false;
            item = null;

            rendererMonster.material.shader = Shader.Find("Standard");
            animator.SetBool("Scare", false);

            if (MonsterActive && audioSource.clip != WalkingSound)
            {
                audioSource.Stop();
                audioSource.clip = WalkingSound;
                audioSource.loop = true;
                audioSource.Play();
            }
            else if (MonsterActive)
            {
                audioSource.Play();
            }
            ChangeMaterial(false);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (MonsterActive)
        {
            if (player != null)
            {
                if (player.Life > 0)
                {
                    if (other.tag == "Player")
                    {
                        // A scare needs both Update's proximity flag and the cooldown, so a player
                        // who stays in range is frightened once per IntervalScare seconds.
                        if (scaring && canScare)
                        {
                            // Any difficulty other than Easy or Hard keeps the factor at 1.
                            float multiplierDifficulty = 1f;
                            if(gameStatus.File.Difficulty == GameFile.DifficultyLevel.Easy)
                            {
                                multiplierDifficulty = .6f;
                            }
                            else if(gameStatus.File.Difficulty == GameFile.DifficultyLevel.Hard)
                            {
                                multiplierDifficulty = 1.25f;
                            }
                            // The cast binds to Fear alone, so the factor multiplies the truncated
                            // value; Fear 10 gives 6 on Easy and 12.5 on Hard.
                            player.Scare((int)Properties.Fear * multiplierDifficulty, true, monsterIndex);
                            canScare = false;
                            StartCoroutine(WaitToScare(Properties.IntervalScare));
                            animator.SetBool("Scare", true);

                            // The frightening clip is set not to loop, so it plays once per scare.
                            if (audioSource.clip != FrighteningSound)
                            {
                                audioSource.Stop();
                                audioSource.loop = false;
                                audioSource.clip = FrighteningSound;
                                audioSource.Play();
                            }
                            else
                            {
                                audioSource.Play();
                            }
                            ChangeMaterial(true);
                        }
                    }
                    else if (other.tag == "Item" && !chasePlayer && item == null)
                    {
                        // An item already held is never replaced here, and unlike OnTriggerEnter
                        // no destination is set; Update only turns the monster toward the recorded
                        // item.
                        destinationSetRespawn = false;
                        item = other.gameObject;
                    }
                }
            }
        }
    }

    IEnumerator WaitToScare(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        canScare = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            // Recomputed from the stored radius every frame so the multiplier never compounds:
            // radius 4 with multiplier 1.5 stays 6 on each frame.
            sphereCollider.radius = defaultInterest * player.InterestMultiplier;
        }

        if (MonsterActive)
        {
            Vector3 direction = Vector3.zero;
            // Branch order sets the priority: an item when not chasing, then the player, then the
            // walk home, then standing still at home.
            if (item != null && !chasePlayer)
            {
                direction = item.transform.position - transform.position;
                // Zeroing the height keeps the turn on the horizontal plane, so the monster never
                // tilts toward a target above or below it.
                direction.y = 0f;

                // Rotate towards item
                transform.rotation = Quaternion.Slerp(transform.rotation,
                                                        Quaternion.LookRotation(direction),
                                                                          Time.deltaTime * LookSpeed);

                // Reaching the item stops the agent and sound but leaves item set, so the monster
                // stays parked facing it until something clears item.
                if (Vector3.Distance(transform.position, item.transform.position) <= Properties.DistanceToScare)
                {
                    navAgent.isStopped = true;
                    animator.SetBool("Walk", false);
                    audioSource.Stop();
                }
            }
            else if (chasePlayer)
            {
                direction = player.transform.position - transform.position;
                direction.y = 0f;
                navAgent.SetDestination(player.transform.position);

                // Rotate towards player
                transform.rotation = Quaternion.Slerp(transform.rotation,
                                                        Quaternion.LookRotation(direction),
                                                                          Time.deltaTime * LookSpeed);

                // Within range the agent stops and scaring is raised; the actual scare happens in
                // OnTriggerStay while the player is still inside the trigger.
                if (Vector3.Distance(transform.position, player.transform.position) <= Properties.DistanceToScare)
                {
                    navAgent.isStopped = true;
                    scaring = true;
                    animator.SetBool("Walk", false);
                }
            }
            else if(Vector3.Distance(transform.position, respawnPoint) > Properties.DistanceToScare)
            {
                // Without this flag the walking sound would restart and the path would be reissued
                // on every frame of the trip home.
                if (!destinationSetRespawn)
                {
                    if (audioSource.clip != WalkingSound)
                    {
                        audioSource.Stop();
                        audioSource.clip = WalkingSound;
                        audioSource.loop = true;
                        audioSource.Play();
                    }
                    else
                    {
                        audioSource.Play();
                    }
                    navAgent.SetDestination(respawnPoint);
                    navAgent.isStopped = false;
                    destinationSetRespawn = true;
                    chasePlayer = false;
                }
            }
            else
            {
                // At home the flag is cleared each frame, so the next departure issues a fresh
                // path.
                navAgent.isStopped = true;
                animator.SetBool("Walk", false);
                destinationSetRespawn = false;
                audioSource.Stop();
            }
        }
    }

    /// <summary>
    /// Swaps the whole material on the assigned MonsterRenderer, separately from the shader resets
    /// applied to the child renderer found in Start.
    /// </summary>
    private void ChangeMaterial(bool Outline)
    {
        if (Outline)
        {
            MonsterRenderer.material = OutlineMaterial;
        }
        else
        {
            MonsterRenderer.material = DefaultMaterial;
        }
    }
}
