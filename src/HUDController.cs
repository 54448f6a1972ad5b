/*
 * Wires the HUD to the scene's GameStatus at Start and fills the pause menu and kill screen texts
 * from its language settings; ActivePause shows the pause menu and stops game time.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
    public GameObject PauseMenu;
    public GameObject KillScreen;

    [HideInInspector]
    public bool ShowKillScreen
    {
        get { return KillScreen.activeSelf; }
        set { KillScreen.SetActive(value); }
    }

    private GameStatus gameStatus;

    void Start()
    {
        // Throws when the scene holds no GameStatus.
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;
        gameStatus.SetHUD(this);
        InitializeLanguage();
    }

    /// <summary>
    /// Game time stops with the time scale while the pause menu is shown.
    /// </summary>
    public void ActivePause()
    {
        PauseMenu.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Texts are taken by hierarchy order, hidden ones included.
    /// </summary>
    public void InitializeLanguage()
    {
        PauseMenuSection pauseMenu = gameStatus.LanguageSettings.PauseMenu;
        GameSection game = gameStatus.LanguageSettings.Game;

        // Needs at least six Text objects under the pause menu, in BackGame to ExitGame order;
        // fewer throws.
        Text[] texts = PauseMenu.GetComponentsInChildren<Text>(true);
        texts[0].text = pauseMenu.BackGame;
        texts[1].text = pauseMenu.LoadGame;
        texts[2].text = pauseMenu.Options;
        texts[3].text = pauseMenu.Extras;
        texts[4].text = pauseMenu.MainMenu;
        texts[5].text = pauseMenu.ExitGame;

        // Three texts: kill info, load last save, main menu.
        texts = KillScreen.GetComponentsInChildren<Text>(true);
        texts[0].text = game.KillInfo;
        texts[1].text = game.LoadLastSave;
        texts[2].text = game.MainMenu;
    }
}
