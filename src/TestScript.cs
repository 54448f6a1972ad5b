/*
 * Builds a test scene and drives it. Start lights the scene white, opens every DoorController,
 * spawns the girl or boy prefab at PlayerPos according to Mode, and spawns each chosen monster.
 * Update keeps the camera on the player and points every monster's NavMeshAgent at the player.
 * FixedUpdate turns axis input into world-space steps for the player's Rigidbody and turns the
 * player toward each step. Update and FixedUpdate rely on the player and camera that Start sets.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class TestScript : MonoBehaviour
{
    /// <summary>
    /// Velocidad del personaje
    /// </summary>
    public float Speed;
    /// <summary>
    /// Velocidad de giro
    /// </summary>
    public float RotationSpeed;
    /// <summary>
    /// Velocidad del monstruo
    /// </summary>
    public float MonsterSpeed;
    /// <summary>
    /// Distancia del monstruo que el 1 personaje debe estar para que deje de perseguirlo
    /// </summary>
    public float MonsterBorder;
    /// <summary>
    /// Game mode
    /// </summary>
    public GameFile.PlayMode Mode;
    /// <summary>
    /// Nombre del monstruo
    /// </summary>
    public Monsters Monster1, Monster2, Monster3;
    /// <summary>
    /// Enum de los monstruos
    /// </summary>
    public enum Monsters { None = 0, Scream = 1, UFO = 2, Aristocrat = 3, Eye = 4, Caftan = 5, Clown = 6, Staple = 7, Bat = 8, Rat = 9, Doll = 10 }
    /// <summary>
    /// Prefab de la niña
    /// </summary>
    [Header("Models")]
    public GameObject GirlPrefab;
    /// <summary>
    /// Prefab del niño
    /// </summary>
    public GameObject BoyPrefab;
    /// <summary>
    /// Prefab de los monstruos
    /// </summary>
    public GameObject[] MonstersPrefabs;
    /// <summary>
    /// Posición de referencia del jugador
    /// </summary>
    [Header("Positions")]
    public Transform PlayerPos;
    /// <summary>
    /// Posición del monstruo
    /// </summary>
    public Transform[] MonstersPos;
    /// <summary>
    /// El jugador actual
    /// </summary>
    private Rigidbody player;
    /// <summary>
    /// Controlador de camara
    /// </summary>
    private CameraController cameraController;
    /// <summary>
    /// Lista de monstruos que estan en el mapa
    /// </summary>
    private List<NavMeshAgent> listMonsters = new List<NavMeshAgent>();

    private void Start()
    {
        RenderSettings.ambientLight = Color.white;
        // Update calls MoveToPosition on this every frame, so the scene needs a CameraController.
        cameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
        DoorController[] _doors = FindObjectsOfType(typeof(DoorController)) as DoorController[];
        foreach (DoorController _door in _doors)
        {
            _door.OpenDoor();
        }

        if (Mode == GameFile.PlayMode.Girl)
        {
            player = Instantiate(GirlPrefab, PlayerPos.position, GirlPrefab.transform.rotation).GetComponent<Rigidbody>();
        }
        else
        {
            player = Instantiate(BoyPrefab, PlayerPos.position, BoyPrefab.transform.rotation).GetComponent<Rigidbody>();
        }

        int _indexMonster = 0;
        //Instanciar los monstruos
        if (Monster1 != Monsters.None)
        {
            // None is 0 and Scream is 1, so the prefab index is the enum value minus one. For
            // example, Clown (6) picks MonstersPrefabs[5], so MonstersPrefabs must follow the enum
            // order.
            _indexMonster = (int)Monster1 - 1;
            // Each slot has a fixed position: Monster1 uses MonstersPos[0], Monster2 uses [1] and
            // Monster3 uses [2], even when an earlier slot is None.
            listMonsters.Add(Instantiate(MonstersPrefabs[_indexMonster], MonstersPos[0].position, MonstersPrefabs[_indexMonster].transform.rotation).GetComponent<NavMeshAgent>());
        }
        if (Monster2 != Monsters.None)
        {
            _indexMonster = (int)Monster2 - 1;
            listMonsters.Add(Instantiate(MonstersPrefabs[_indexMonster], MonstersPos[1].position, MonstersPrefabs[_indexMonster].transform.rotation).GetComponent<NavMeshAgent>());
        }
        if (Monster3 != Monsters.None)
        {
            _indexMonster = (int)Monster3 - 1;
            listMonsters.Add(Instantiate(MonstersPrefabs[_indexMonster], MonstersPos[2].position, MonstersPrefabs[_indexMonster].transform.rotation).GetComponent<NavMeshAgent>());
        }
    }

    private void Update()
    {
        cameraController.MoveToPosition(player.gameObject.transform.position);
        // Destinations are refreshed every frame to follow the moving player. With no monsters, 0
        // <= -1 fails and the loop is skipped.
        for (byte i = 0; i <= listMonsters.Count - 1; i++)
        {
            listMonsters[i].SetDestination(player.transform.position);
        }
    }

    private void FixedUpdate()
    {
        Vector3 _move = Vector3.zero;
        // Values within ±0.1 on an axis count as no input. When both axes exceed it the step is
        // diagonal; otherwise a single axis decides it.
        if ((Input.GetAxis("Vertical") > 0.1f || Input.GetAxis("Vertical") < -0.1f) && (Input.GetAxis("Horizontal") > 0.1f || Input.GetAxis("Horizontal") < -0.1f))
        {
            float distance = Time.deltaTime * Speed;
            if (Input.GetAxis("Vertical") > 0.1f && Input.GetAxis("Horizontal") > 0.1f)
            {
                // Each diagonal component is distance / 1.5, so the step is about 0.94 of a
                // straight one. With distance 0.3, both components are 0.2 and the length is about
                // 0.283.
                _move = new Vector3(distance / 1.5f, 0, distance / 1.5f);
            }
            else if (Input.GetAxis("Vertical") > 0.1f && Input.GetAxis("Horizontal") < -0.1f)
            {
                _move = new Vector3(-(distance / 1.5f), 0, distance / 1.5f);
            }
            else if (Input.GetAxis("Vertical") < -0.1f && Input.GetAxis("Horizontal") > 0.1f)
            {
                _move = new Vector3(distance / 1.5f, 0, -(distance / 1.5f));
            }
            else if (Input.GetAxis("Vertical") < -0.1f && Input.GetAxis("Horizontal") < -0.1f)
            {
                _move = new Vector3(-(distance / 1.5f), 0, -(distance / 1.5f));
            }
        }
        else if (Input.GetAxis("Vertical") > 0.1f)
        {
            // Vertical maps to world Z and Horizontal to world X, so directions do not follow the
            // player's facing.
            _move = new Vector3(0, 0, Time.deltaTime * Speed);
        }
        else if (Input.GetAxis("Vertical") < -0.1f)
        {
            _move = new Vector3(0, 0, -Time.deltaTime * Speed);
        }
        else if (Input.GetAxis("Horizontal") > 0.1f)
        {
            _move = new Vector3(Time.deltaTime * Speed, 0, 0);
        }
        else if (Input.GetAxis("Horizontal") < -0.1f)
        {
            _move = new Vector3(-Time.deltaTime * Speed, 0, 0);
        }

        if (_move != Vector3.zero)
        {
            player.MovePosition(player.transform.position + _move);
            // PlayerPos is placed on the player and aimed along the step, so its rotation becomes
            // the facing that the Slerp below turns toward.
            PlayerPos.position = player.transform.position;
            PlayerPos.LookAt(player.transform.position + _move);
            // RotationSpeed is the Slerp fraction per physics step and is not scaled by time: 0
            // never turns, and 1 snaps to the new facing at once.
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, PlayerPos.rotation, RotationSpeed);
        }
        else
        {
            // Without input, angular velocity is cleared so the body stops any spin left from
            // physics.
            player.angularVelocity = Vector3.zero;
        }
    }
}
