/*
 * Builds the MainMenuHUD scene's objects in code: a GameStatus holding the EN, PL and DE language
 * files and three fonts that carry only a name, a MainMenuController whose five-text main page
 * starts hidden, an Intro animator whose entry state lasts IntroLength seconds, and a hidden
 * OptionsManager with four pages of texts and controls. Page and Child hang each new object under
 * its parent, so the texts sit in the hierarchy order the controllers index by.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part at the start: the objects of the first scene, MainMenuHUD, which is an engine
/// asset and not shipped.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Seconds the intro's entry state runs before it ends.
    /// </summary>
    public const float IntroLength = 30;

    public static void Build(string language)
    {
        GameStatus gameStatus = new GameObject("GameStatus").AddComponent<GameStatus>();
        gameStatus.landata_EN = Read("EN");
        gameStatus.landata_PL = Read("PL");
        gameStatus.landata_DE = Read("DE");
        gameStatus.font_EN = new Font { name = "Font EN" };
        gameStatus.font_PL = new Font { name = "Font PL" };
        gameStatus.font_DE = new Font { name = "Font DE" };

        MainMenuController menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        menu.MyLanguage = language;
        menu.MainPage = Page(menu.transform, "MainPage", 5);
        // Starts hidden; Program reports an error if it is still hidden after its key press.
        menu.MainPage.SetActive(false);

        // The "" trigger names the entry state, which the animator enters at once.
        new GameObject("Intro").AddComponent<Animator>().AddState("", IntroLength, new MainMenuIntroAnim());

        OptionsManager options = new GameObject("Options").AddComponent<OptionsManager>();
        options.OptionsPage = Page(options.transform, "OptionsPage", 5);
        Child(options.OptionsPage.transform, "Joystick").AddComponent<Toggle>();
        options.GraphicsPage = Page(options.transform, "GraphicsPage", 3);
        // Read right after the page's three texts exist, so it holds those three.
        options.GraphicsPageTexts = options.GraphicsPage.GetComponentsInChildren<Text>();
        Child(options.GraphicsPage.transform, "Resolution").AddComponent<Dropdown>();
        Child(options.GraphicsPage.transform, "Quality").AddComponent<Dropdown>();
        Child(options.GraphicsPage.transform, "Brightness").AddComponent<Slider>();
        options.LanguagePage = Page(options.transform, "LanguagePage", 1);
        Child(options.LanguagePage.transform, "Language").AddComponent<Dropdown>();
        options.SoundPage = Page(options.transform, "SoundPage", 2);
        Child(options.SoundPage.transform, "Music").AddComponent<Slider>();
        Child(options.SoundPage.transform, "Effects").AddComponent<Slider>();
        options.gameObject.SetActive(false);
    }

    static TextAsset Read(string language)
    {
        // For "EN" this reads Languages/landata_EN.txt beside the program; a missing file throws.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Languages", "landata_" + language + ".txt")));
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A page holding the given number of texts.</summary>
    static GameObject Page(Transform parent, string name, int texts)
    {
        GameObject page = Child(parent, name);
        // For "MainPage" and 5 this adds "MainPage Text 0" to "MainPage Text 4" in that order.
        for (int i = 0; i < texts; i++)
            Child(page.transform, name + " Text " + i).AddComponent<Text>();
        return page;
    }
}
