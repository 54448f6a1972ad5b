using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// "PL", "EN" or "DE"; anything else starts in the last saved language.
    /// </summary>
    public string MyLanguage;
    public GameObject MainPage;

    /// <summary>
    /// Texts are taken by hierarchy order, hidden ones included.
    /// </summary>
    public void InitializeLanguage()
    {
        MainMenuSection mainMenu = (FindObjectOfType(typeof(GameStatus)) as GameStatus).LanguageSettings.MainMenu;

        Text[] texts = MainPage.GetComponentsInChildren<Text>(true);
        texts[0].text = mainMenu.NewGame;
        texts[1].text = mainMenu.LoadGame;
        texts[2].text = mainMenu.Options;
        texts[3].text = mainMenu.Credits;
        texts[4].text = mainMenu.Exit;
    }

    public void ShowMainPage(bool Show)
    {
        MainPage.SetActive(Show);
    }
}
