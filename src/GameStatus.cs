using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStatus : MonoBehaviour
{
    private float currentGameTime;
    /// <summary>
    /// Ilość czasu spędzonego w grze
    /// </summary>
    [HideInInspector]
    public float CurrentGameTime
    { get { return currentGameTime; } }

    /// <summary>
    /// Czy naliczać czas gracza.
    /// </summary>
    [HideInInspector]
    public bool CountGameTime;

    /// <summary>
    /// Czy gracz ma prawo się poruszać.
    /// </summary>
    [HideInInspector]
    public bool FreezePlayer = true;
    /// <summary>
    /// ID wejścia do lokacji do którego ma zostać teleportowany gracz.
    /// </summary>
    [HideInInspector]
    public sbyte EntranceID = -1;
    /// <summary>
    /// Szybkość gracza.
    /// </summary>
    [HideInInspector]
    public float ModifierSpeed;
    /// <summary>
    /// Załadować HUD?
    /// </summary>
    [HideInInspector]
    public bool LoadHUD = true;
    /// <summary>
    /// Mieżylibyśmy o to, czy sprawdzić HUD, jeżeli gracz używa joy stick. Domyślnie jest włączone.
    /// </summary>
    [HideInInspector]
    public bool CheckJoystick = true;
    /// <summary>
    /// Czy chcesz aby drzwi ZAWSZE były otwarte?
    /// </summary>
    [HideInInspector]
    public bool AlwaysOpenDoors;
    /// <summary>
    /// Czy gracz może straszyć potwora? Przydaje się w sytuacjach skryptowanych.
    /// </summary>
    [HideInInspector]
    public bool CanPlayerScare = true;

    [Header("Brightness")]
    /// <summary>
    /// Całkowita ciemność.
    /// </summary>
    public Color DarknestBrightness = new Color(0.26f, 0.26f, 0.26f);
    /// <summary>
    /// Całkowite oświetlenie.
    /// </summary>
    public Color LightnestBrightness = new Color(0.86f, 0.86f, 0.86f);
    /// <summary>
    /// Czy wszędzie ma być oświetlenie?
    /// </summary>
    [HideInInspector]
    public bool GlobalLight;

    [Header("Languages Files")]
    /// <summary>
    /// Plik tekstowy - Angielski
    /// </summary>
    public TextAsset landata_EN;
    /// <summary>
    /// Plik tekstowy - Polski
    /// </summary>
    public TextAsset landata_PL;
    /// <summary>
    /// Plik tekstowy - Niemiecki
    /// </summary>
    public TextAsset landata_DE;
    /// <summary>
    /// Czcionka w języku Angielskim.
    /// </summary>
    public Font font_EN;
    /// <summary>
    /// Czcionka w języku Polskim.
    /// </summary>
    public Font font_PL;
    /// <summary>
    /// Czcionka w języku Niemieckim.
    /// </summary>
    public Font font_DE;

    [Header("Hidden Drawings")]
    /// <summary>
    /// Tablica rysunków narysowanych przez Dziewczynę
    /// </summary>
    public Sprite[] GirlDrawings;
    /// <summary>
    /// Tablica rysunków narysowanych przez Chlopaka
    /// </summary>
    public Sprite[] BoyDrawings;

    /// <summary>
    /// Języki.
    /// </summary>
    [SerializeField] private LanguageManager languageManager;
    /// <summary>
    /// Język: ustawienia
    /// </summary>
    [HideInInspector]
    public LanguageManager LanguageSettings
    { get { return languageManager; } }

    /// <summary>
    /// Nasz plik gry. 
    /// </summary>
    [SerializeField]
    private GameFile file;
    /// <summary>
    /// Nasz plik gry.
    /// </summary>
    [HideInInspector]
    public GameFile File
    { get { return file; } }

    /// <summary>
    /// Informacja o swojej liczbie pokoi
    /// </summary>
    public byte NumberRooms;
    /// <summary>
    /// informacja o swojej liczbie drzwi
    /// </summary>
    public byte NumberDoors;
    /// <summary>
    /// informacja o swojej liczbie kawałków papieru
    /// </summary>
    public byte NumberPiecesPaper;
    /// <summary>
    /// informacja o swojej liczbie sekretnych ścian
    /// </summary>
    public byte NumberSecretsWalls;

    /// <summary>
    /// Klucz do ukończenia zagadki.
    /// </summary>
    [Space(10)]
    public sbyte MyKeyPath = -1;

    private HUDController hud;
    /// <summary>
    /// HUD którego używaj.
    /// </summary>
    [HideInInspector]
    public HUDController HUD
    {
        get { return hud; }
    }
    private void Start()
    {
        // Keeps this object alive across scene loads, so play time, the save file and the language
        // survive Teleport.
        DontDestroyOnLoad(this);

        // Reseeds Unity's Random so each run draws a different key path in ResetGameFile.
        Random.InitState(Random.Range(1, 100000));

        // Must run before the LanguageManager is built, because its constructor reads
        // File.UserSettings.Language.
        ResetGameFile();
        languageManager = new LanguageManager(this);

        // A MainMenuController is expected in the first scene. Any language code other than PL, EN
        // or DE falls back to the last saved language.
        MainMenuController mm = FindObjectOfType(typeof(MainMenuController)) as MainMenuController;
        switch (mm.MyLanguage)
        {
            case "PL":
                languageManager.Language = LanguageManager.Languages.Polish;
                break;
            case "EN":
                languageManager.Language = LanguageManager.Languages.English;
                break;
            case "DE":
                languageManager.Language = LanguageManager.Languages.German;
                break;

            default:
                languageManager.Language = GetLanguageFromLastSave();
                break;
        }
        // Runs after the Language setter, so the menu reads texts that are already loaded.
        mm.InitializeLanguage();
    }

    /// <summary>
    /// Załaduj HUD-a.
    /// </summary>
    /// <param name="HUD"></param>
    public void SetHUD(HUDController HUD)
    {
        hud = HUD;
    }

    /// <summary>
    /// Lokacje do których można się teleportować.
    /// </summary>
    public enum Locations
    {
        GroundFloor,
        FirstFloor,
        SecondFloor,
        Basement,
        Attic,
        Backyard,
    }

    /// <summary>
    /// Funkcja ułatwiająca teleportację.
    /// </summary>
    /// <param name="Location">Miejsce docelowe.</param>
    public void Teleport(Locations Location)
    {
        LoadHUD = true;
        // The scene name is the enum member's name, so every Locations value needs a scene with
        // exactly that name. For example, Locations.Attic loads "Attic".
        StartCoroutine(LoadScene(Location.ToString()));
    }

    /// <summary>
    /// Resetuje grę jak i informacje przechowywane w plikach.
    /// </summary>
    public void ResetGameFile()
    {
        // -1 means no fixed key path: Random.Range with int bounds excludes the maximum, so the
        // result is 1 to 5.
        if (MyKeyPath == -1)
        {
            file = new GameFile((byte)Random.Range(1, 6), NumberRooms, NumberDoors, NumberPiecesPaper, NumberSecretsWalls);
        }
        else
        {
            file = new GameFile((byte)MyKeyPath, NumberRooms, NumberDoors, NumberPiecesPaper, NumberSecretsWalls);
        }
        // -1 marks that no entrance is chosen for the next teleport.
        EntranceID = -1;
    }

    /// <summary>
    /// Komenda ładująca scenę.
    /// </summary>
    /// <param name="SceneName">Nazwa lokacji.</param>
    private IEnumerator LoadScene(string SceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneName);
        while (!async.isDone)
            yield return null;
    }

    /// <summary>
    /// Załaduj listę zapisanych gier.
    /// </summary>
    /// <returns>Przedstawienie znalezionych gier.</returns>
    public GameFile[] LoadAllFiles()
    {
        // Creates the folder first so GetFiles has a directory to read. An empty folder yields an
        // empty array.
        if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "Saves")))
        { Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Saves")); }

        DirectoryInfo d = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "Saves"));
        FileInfo[] Files = d.GetFiles("*.sav");  //Obliczamy ilość plików

        GameFile[] temp = new GameFile[Files.Length];   //Tworzymy 'n' ilość plików zapisu

        for (int i = 0; i < Files.Length; i++)  //Czytamy wszystkie z nich z osobna
        {
            temp[i] = new GameFile();
            temp[i].Load(Files[i].Name);
        }

        //Robimy sortowanie aby uzyskać odpowiednią ilość plików w odpowiedniej kolejności (od Slot 0 do Slot X).
        for (int x = 0; x < temp.Length; x++)
        {
            // Bubble sort by SlotNumber in ascending order. The strict > keeps equal slots in file
            // order. For example, slots 2,0,1 become 0,1,2.
            for (int s = 0; s < temp.Length - 1; s++)
            {
                if (temp[s].SlotNumber > temp[s + 1].SlotNumber)
                {
                    GameFile swapTemp;
                    swapTemp = temp[s + 1];
                    temp[s + 1] = temp[s];
                    temp[s] = swapTemp;
                }
            }
        }

        //Załaduj te dane
        return temp;    //Wysyłamy je do innej strony która wyświetla je na ekran.
    }

    private void Update()
    {
        // Uses scaled deltaTime, so time counts only while CountGameTime is set and the time scale
        // is not zero.
        if (CountGameTime) { currentGameTime += Time.deltaTime; }

        // The joystick check runs only when a HUD exists and the game is not already paused.
        if (HUD != null && HUD.PauseMenu.activeSelf == false)
        {
            if (File.UserSettings.Input == Settings.InputType.Joystick && CheckJoystickNames() == false)
            {
                // Switching to Keyboard first means a lost joystick triggers the pause once, not
                // every frame.
                File.UserSettings.Input = Settings.InputType.Keyboard;

                CutsceneController c = FindObjectOfType(typeof(CutsceneController)) as CutsceneController;

                // The pause is not forced while a cutscene is running.
                if (c == null || (c != null && !c.Run))
                {
                    HUD.ActivePause();
                }
            }
        }
    }
    private bool CheckJoystickNames()
    {
        // Empty names are treated as no device, so the check is true only if at least one named
        // joystick is reported.
        var names = Input.GetJoystickNames();
        foreach (string name in names)
        {
            if (!string.IsNullOrEmpty(name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Załaduj odpowiednią czcionkę według numeru zgodnośi.
    /// </summary>
    public void UpdateFont()
    {
        // FindObjectsOfTypeAll also returns inactive Text objects, so hidden menus get the new
        // font too.
        Text[] texts = Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[];

        switch (languageManager.Language)
        {
            case LanguageManager.Languages.English:
                for (int i = 0; i < texts.Length; i++) { texts[i].font = font_EN; }
                break;
            case LanguageManager.Languages.Polish:
                for (int i = 0; i < texts.Length; i++) { texts[i].font = font_PL; }
                break;
            case LanguageManager.Languages.German:
                for (int i = 0; i < texts.Length; i++) { texts[i].font = font_DE; }
                break;
        }

        // Outside the main menu, a HUDController is expected to exist.
        MainMenuController mainMenu = FindObjectOfType(typeof(MainMenuController)) as MainMenuController;
        if (mainMenu == null)
        {
            HUDController hud = FindObjectOfType(typeof(HUDController)) as HUDController;
            hud.InitializeLanguage();
        }
        else
        {
            mainMenu.InitializeLanguage();
        }

        OptionsManager o = FindObjectOfType(typeof(OptionsManager)) as OptionsManager;
        if (o != null)
        {
            o.InitializeLanguage();
        }
    }

    public void SaveLastLanguage(LanguageManager.Languages lastLanguage)
    {
        // Relative path, so the file lands in the process working directory.
        System.IO.File.WriteAllText("lastLanguage.txt", lastLanguage.ToString());
    }
    public LanguageManager.Languages GetLanguageFromLastSave()
    {
        try
        {
            string lang = System.IO.File.ReadAllText("lastLanguage.txt");
            // An unreadable file, a missing file or an unknown name all fall back to English.
            return ((LanguageManager.Languages)System.Enum.Parse(typeof(LanguageManager.Languages), lang));
        }
        catch
        {
            return LanguageManager.Languages.English;
        }
    }
}
