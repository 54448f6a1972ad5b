/*
 * Chases a Player-tagged collider that enters this object's trigger. The agent heads for the point
 * where the player entered and faces the player, prints "Scare" on any frame it stands still
 * mid-chase, and walks back to its start position after the player exits.
 */
using UnityEngine;
using UnityEngine.AI;

public class TestMonsterFind : MonoBehaviour {

    private bool chase;
    private Transform target;
    private Vector3 startPos;
    private NavMeshAgent agent;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        startPos = transform.position;
    }

    private void Update()
    {
        if (chase)
        {
            transform.LookAt(target);
            if (agent.velocity == Vector3.zero)
            {
                print("Scare");
            }
        }
        else
        {
            agent.SetDestination(startPos);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            target = other.transform;
            // The destination is set only on entry; while chasing, Update turns toward the target
            // but never refreshes the path.
            agent.SetDestination(target.position);
            chase = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            chase = false;
        }
    }
}
