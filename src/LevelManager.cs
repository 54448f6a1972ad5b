/*
 * Builds a level scene when it loads. Start sets the ambient light from the saved brightness and
 * places the player at a stairs entrance, a saved lamp or the start point. It then spawns
 * monsters, keys and paper pieces for the save's current KeyPath, and restores unlocked rooms and
 * opened doors. All of this state comes from the GameStatus found in the scene, whose File holds
 * the save data. DisableRoomCover and KillPlayer are called later during play; DisableRoomCover
 * reveals a room and wakes the monsters that Start placed there with a false flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    public GameStatus.Locations CurrentLocation;

    [Space(10)]
    public Vector2 ThunderSeconds;

    [Header("Only Start Scene")]
    public Transform StartPosition;

    [Header("Prefabs")]
    public GameObject GirlPrefab;
    public GameObject BoyPrefab;
    public GameObject PiecePaperPrefab;
    [Tooltip("Monsters must be sorted from the weakest !")]
    public GameObject[] MonstersPrefabs;
    public GameObject[] KeysPrefabs;

    [Header("Settings")]
    public RoomInfo[] Rooms;
    public MonsterSpawn[] MonstersSpawns;
    public KeySpawn[] KeysSpawns;
    public PiecePaperSpawn[] PiecesPapierSpawns;


    private GameStatus gameStatus;
    private Animator[] thunders;

    [Space(10)]
    public bool SpawnMonsters = true;
    public bool SpawnKeys = true;
    public bool SpawnPiecesPaper = true;


    /// <summary>
    /// Holds the previous difficulty-range pick so the same prefab is not chosen twice in a row.
    /// The starting value of 100 lies outside 0-9, so the first pick never counts as a repeat.
    /// </summary>
    private byte lastMonsterIndex = 100;


	void Start(){
        // The cursor is hidden for play; KillPlayer shows it again.
        Cursor.visible = false;

        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;         
        gameStatus.CountGameTime = true;

        // With GlobalLight the level is fully lit. Otherwise the saved Brightness, a 0-1 value,
        // blends the darkest and lightest colors, so 0.5 gives the color halfway between them.
        if (gameStatus.GlobalLight)
            RenderSettings.ambientLight = Color.white;
        else
            RenderSettings.ambientLight = Color.Lerp(gameStatus.DarknestBrightness, gameStatus.LightnestBrightness, gameStatus.File.UserSettings.Brightness);

        if (CurrentLocation == GameStatus.Locations.Attic)
            AchievementController.RainOfCubes(true);


        // An EntranceID of -1 means the player did not arrive by stairs, so a saved lamp or the
        // start point is used. Any other value names the stairs the player came through.
        if (gameStatus.EntranceID == -1){
            // A LampID of 0 means no lamp is saved, so the player spawns at StartPosition.
            if (gameStatus.File.LampID == 0){
                PlayerController Player = SpawnPlayer(gameStatus.File.Mode, StartPosition);
                (FindObjectOfType(typeof(CameraController)) as CameraController).SetPlayer(Player);
            }
            else{
                PlayerController Player = SpawnPlayer(gameStatus.File.Mode, gameStatus.File.LampID);
                (FindObjectOfType(typeof(CameraController)) as CameraController).SetPlayer(Player);

                // In the FirstFloor scene, the CutsceneController's door animator gets its "Open"
                // trigger whenever the player does not start at StartPosition.
                if (SceneManager.GetActiveScene().name == "FirstFloor")
                    (FindObjectOfType(typeof(CutsceneController)) as CutsceneController).DoorAnimator.SetTrigger("Open");                
            }
            (FindObjectOfType(typeof(StairsController)) as StairsController).ActiveStairs(true);
        }
        else{
            StairsController[] Stairs = FindObjectsOfType(typeof(StairsController)) as StairsController[];

            foreach (StairsController element in Stairs){
                if (element.LocalIDStairs == gameStatus.EntranceID){
                    // The player appears at the other end of the stairs: stairs marked StairsUp
                    // spawn at SpawnPointDown, and all others at SpawnPointUp. If no stairs match
                    // EntranceID, no player is spawned.
                    PlayerController Player = SpawnPlayer(gameStatus.File.Mode, element.StairsUp ? element.SpawnPointDown : element.SpawnPointUp);
                    (FindObjectOfType(typeof(CameraController)) as CameraController).SetPlayer(Player);
                    
                    if (SceneManager.GetActiveScene().name == "FirstFloor")
                        (FindObjectOfType(typeof(CutsceneController)) as CutsceneController).DoorAnimator.SetTrigger("Open");    
                    break;
                }
            }
        }

        if (SpawnMonsters){
            // Ranges index MonstersPrefabs, which must be sorted weakest first. Random.Range with
            // ints excludes the max, so y + 1 is passed: Easy picks 0-2, Medium 3-6, Hard 7-9.
            Vector2 indexRange = new Vector2(0, 2);

            if(gameStatus.File.Difficulty == GameFile.DifficultyLevel.Medium)
                indexRange = new Vector2(3, 6);
            else if(gameStatus.File.Difficulty == GameFile.DifficultyLevel.Hard)
                indexRange = new Vector2(7, 9);

            for (byte i = 0; i <= MonstersSpawns.Length - 1; i++){
                // Only spawn entries on the save's current KeyPath get a monster.
                if (MonstersSpawns[i].Path == gameStatus.File.KeyPath){
                    byte monsterIndex = 0;

                    // Random.Range(1, 100) returns 1-99, so 25 of the 99 values (about one in
                    // four) take a monster from the whole table regardless of difficulty.
                    if (Random.Range(1, 100) <= 25){
                        // Drawn from 0-9 without touching indexRange, so later spawns in the loop keep
                        // the difficulty's range.
                        monsterIndex = (byte)Random.Range(0, 10); 
                    }
                    else{
                        monsterIndex = (byte)Random.Range((int)indexRange.x, (int)indexRange.y + 1);
                        
                        // A repeat of the previous pick moves one step up and drops by two past
                        // the top of the range. On Easy, a repeated 2 becomes 3, which exceeds 2,
                        // so it ends as 1.
                        if (monsterIndex == lastMonsterIndex){
                            monsterIndex ++;

                            if (monsterIndex > indexRange.y)
                                monsterIndex -= 2;
                        }
                        // Only range picks are recorded; a full-table pick leaves the last value
                        // unchanged.
                        lastMonsterIndex = monsterIndex; 
                    }

                    GameObject Monster =  Instantiate(MonstersPrefabs[monsterIndex], MonstersSpawns[i].Point.position, MonstersSpawns[i].Point.rotation);

                    // A negative RoomIndex marks a monster outside any room, and it always gets
                    // true. A monster inside a room gets true only once that room is unlocked in
                    // the save. DisableRoomCover later sets MonsterActive on the monsters of a
                    // room it reveals.
                    if (MonstersSpawns[i].RoomIndex >= 0){
                        if (gameStatus.File.UnlockedRooms[MonstersSpawns[i].RoomIndex])
                            Monster.GetComponent<MonsterController>().SetStartParameters(monsterIndex, MonstersSpawns[i].RoomIndex, true);
                        else
                            Monster.GetComponent<MonsterController>().SetStartParameters(monsterIndex, MonstersSpawns[i].RoomIndex, false);
                    }
                    else
                        Monster.GetComponent<MonsterController>().SetStartParameters(monsterIndex, MonstersSpawns[i].RoomIndex, true);
                }
            }
        }

        if (SpawnKeys){
            for (byte i = 0; i <= KeysSpawns.Length - 1; i++){
                // The Key value is also the index into CollectedKeys and KeysPrefabs, so both
                // arrays must follow its order.
                byte keyIndex = (byte) KeysSpawns[i].Key;

                if (!gameStatus.File.CollectedKeys[keyIndex]){
                    // KeyPath picks which of the six spawn points is used. A null point leaves the
                    // key out on that path, and a KeyPath outside 1-6 spawns no keys.
                    switch (gameStatus.File.KeyPath){
                    case 1:
                        if (KeysSpawns[i].SpawnPointPath1  != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath1.position, KeysSpawns[i].SpawnPointPath1.rotation);
                        break;
                    case 2:
                        if (KeysSpawns[i].SpawnPointPath2  != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath2.position, KeysSpawns[i].SpawnPointPath2.rotation);
                        break;
                    case 3:
                        if (KeysSpawns[i].SpawnPointPath3 != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath3.position, KeysSpawns[i].SpawnPointPath3.rotation);
                        break;
                    case 4:
                        if (KeysSpawns[i].SpawnPointPath4  != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath4.position, KeysSpawns[i].SpawnPointPath4.rotation);
                        break;
                    case 5:
                        if (KeysSpawns[i].SpawnPointPath5  != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath5.position, KeysSpawns[i].SpawnPointPath5.rotation);
                        break;
                    case 6:
                        if (KeysSpawns[i].SpawnPointPath6  != null)
                            Instantiate(KeysPrefabs[keyIndex], KeysSpawns[i].SpawnPointPath6.position, KeysSpawns[i].SpawnPointPath6.rotation);
                        break;
                    }
                }
            }
        }

        if(SpawnPiecesPaper){
            for (byte i = 0; i <= PiecesPapierSpawns.Length - 1; i++){
                byte pieceIndex = PiecesPapierSpawns[i].PieceIndex;

                if(!gameStatus.File.CollectedPiecesPaper[pieceIndex]){
                    // Pieces are always rotated -90 degrees about X, whatever the spawn point's
                    // rotation. SetIndex stores the PieceIndex on the spawned PiecePaperInfo.
                    switch (gameStatus.File.KeyPath){
                    case 1:
                        if(PiecesPapierSpawns[i].SpawnPointPath1  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath1.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    case 2:
                        if(PiecesPapierSpawns[i].SpawnPointPath2  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath2.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    case 3:
                        if(PiecesPapierSpawns[i].SpawnPointPath3  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath3.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    case 4:
                        if(PiecesPapierSpawns[i].SpawnPointPath4  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath4.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    case 5:
                        if(PiecesPapierSpawns[i].SpawnPointPath5  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath5.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    case 6:
                        if(PiecesPapierSpawns[i].SpawnPointPath6  != null)
                            Instantiate(PiecePaperPrefab, PiecesPapierSpawns[i].SpawnPointPath6.position, Quaternion.Euler(-90,0,0)).GetComponent<PiecePaperInfo>().SetIndex(PiecesPapierSpawns[i].PieceIndex);
                        break;
                    }
                }
            }
        }

        // Rooms unlocked in the save lose their cover box; locked rooms keep it until
        // DisableRoomCover is called.
        for(byte i = 0; i <= Rooms.Length - 1; i ++){
            if(gameStatus.File.UnlockedRooms[Rooms[i].Index])
                Rooms[i].CoverBox.SetActive(false);
        }

        DoorController[] Doors = FindObjectsOfType(typeof(DoorController)) as DoorController[];

        for (byte i = 0; i <= Doors.Length - 1; i++){
            // A door opens if the save marks its Index as opened, and every door opens when
            // AlwaysOpenDoors is set.
            if (gameStatus.File.OpenedDoors[Doors[i].Index] || gameStatus.AlwaysOpenDoors)
                Doors[i].OpenDoor();
        }
    }      

    /// <summary>
    /// Called with a room Index when that room is revealed. It hides the first cover with that
    /// Index and activates every monster whose RoomIndex matches, including those Start created
    /// with a false flag.
    /// </summary>
    public void DisableRoomCover(sbyte Index){
        for (byte i = 0; i <= Rooms.Length - 1; i ++){
            if (Rooms[i].Index == Index){
                Rooms[i].CoverBox.SetActive(false);
                break;
            }
        }

        MonsterController[] Monsters = FindObjectsOfType(typeof(MonsterController)) as MonsterController[];

        for(byte i = 0; i <= Monsters.Length - 1; i ++){
            if (Monsters[i].RoomIndex == Index)
                Monsters[i].MonsterActive = true;
        }
    }

    /// <summary>
    /// Places the player at a Transform; any Mode other than Girl yields the boy prefab. Returns
    /// the PlayerController on the new instance.
    /// </summary>
    public PlayerController SpawnPlayer(GameFile.PlayMode Mode, Transform Position){
        if (Mode == GameFile.PlayMode.Girl){
            GameObject Player = Instantiate(GirlPrefab, Position.position, Position.rotation);
            Player.transform.rotation = Position.rotation;
            return Player.GetComponent<PlayerController>();
        }
        else{
            GameObject Player = Instantiate(BoyPrefab, Position.position, Position.rotation);
            Player.transform.rotation = Position.rotation;
            return Player.GetComponent<PlayerController>();
        }
    }

    /// <summary>
    /// Finds the LampController whose ID equals LampID and spawns the player at its SpawnPlayer
    /// transform. Returns null when no lamp matches.
    /// </summary>
    private PlayerController SpawnPlayer(GameFile.PlayMode Mode, byte LampID){
        LampController[] Lamps = FindObjectsOfType(typeof(LampController)) as LampController[];

        foreach (LampController element in Lamps){
            if (element.ID == LampID){
                if (Mode == GameFile.PlayMode.Girl)
                    return Instantiate(GirlPrefab, element.SpawnPlayer.position, element.SpawnPlayer.rotation).GetComponent<PlayerController>();       
                else
                    return Instantiate(BoyPrefab, element.SpawnPlayer.position, element.SpawnPlayer.rotation).GetComponent<PlayerController>();       
            }
        }
        return null;
    }

    /// <summary>
    /// Freezes the player through GameStatus, tells the HUD to show the kill screen, and shows the
    /// cursor that Start hid.
    /// </summary>
    public void KillPlayer(){
        gameStatus.FreezePlayer = true;
        gameStatus.HUD.ShowKillScreen = true;
        Cursor.visible = true;
    }
}
