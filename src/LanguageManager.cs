using UnityEngine;

/// <summary>
/// Klasa odpowiada za zarządzanie językiem.
/// </summary>
[System.Serializable]
public class LanguageManager
{
    /// <summary>
    /// Dostępne języki.
    /// </summary>
    public enum Languages
    {
        English,
        Polish,
        German
    }

    private Languages language;
    private GameStatus gameStatus;

    /// <summary>
    /// Globalny plik tekstów menu głównego.
    /// </summary>
    public MainMenuSection MainMenu;
    /// <summary>
    /// Globalny plik tekstów HUDu.
    /// </summary>
    public GameSection Game;
    /// <summary>
    /// Globalny plik tekstów Menu pauzy.
    /// </summary>
    public PauseMenuSection PauseMenu;
    /// <summary>
    /// Globalny plik tekstów Opcji.
    /// </summary>
    public OptionsSection Options;
    /// <summary>
    /// Globalny plik tekstów napisów końcowych.
    /// </summary>
    public CreditsSection Credits;

    /// <summary>
    /// Załaduj/Pobierz język.
    /// </summary>
    public Languages Language
    {
        get { return language; }
        set
        {
            // The texts are rebuilt before UpdateFont refreshes the UI with them.
            language = value;
            LoadFile(value);

            // Stores the choice in the save file and in lastLanguage.txt so the next start can
            // restore it.
            gameStatus.File.UserSettings.Language = value;
            gameStatus.UpdateFont();
            gameStatus.SaveLastLanguage(value);
        }
    }

    public LanguageManager(GameStatus gameStatus)
    {
        this.gameStatus = gameStatus;
        // Loads texts without the setter, so no font update or save happens during construction.
        language = gameStatus.File.UserSettings.Language;
        LoadFile(language);
    }

    /// <summary>
    /// Funkcja ładującą pliki z I/O.
    /// </summary>
    private void LoadFile(Languages Language)
    {
        TextAsset langFile = new TextAsset();

        switch (Language)
        {
            case Languages.English:
                langFile = gameStatus.landata_EN;
                break;
            case Languages.Polish:
                langFile = gameStatus.landata_PL;
                break;
            case Languages.German:
                langFile = gameStatus.landata_DE;
                break;
        }

        // Every section parses the same file, each by its own header.
        MainMenu = new MainMenuSection(langFile);
        Game = new GameSection(langFile);
        PauseMenu = new PauseMenuSection(langFile);
        Options = new OptionsSection(langFile);
        Credits = new CreditsSection(langFile);
    }
}
