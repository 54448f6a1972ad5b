/*
 * Tests the main menu, the language files, save loading and the options screen. Each test starts
 * the game through Boot, sometimes with a language code, then reads back UI texts, GameStatus and
 * files such as lastLanguage.txt and the Saves folder. Language sections are checked by
 * reflection: each property, in declaration order, is paired with an entry in its header's block
 * of a language file. OpenOptions finds the options object even while it is inactive and runs a
 * frame after enabling it, so tests that change options go through it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    static OptionsManager OpenOptions()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, which a plain find would
        // miss while the options screen is hidden.
        OptionsManager options = (OptionsManager)Resources.FindObjectsOfTypeAll(typeof(OptionsManager))[0];
        options.gameObject.SetActive(true);
        // One frame lets the enabled options screen fill its lists and texts before tests read
        // them.
        Host.Frame();
        return options;
    }

    static string[] MainPageTexts()
    {
        // Inactive texts are included, so this works while the main page is hidden.
        return Find<MainMenuController>().MainPage.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();
    }

    [Theory]
    [InlineData("EN")]
    [InlineData("PL")]
    [InlineData("DE")]
    public void EveryGetterOfEverySectionReturnsItsEntryOfTheShippedFile(string language)
    {
        LanguageManager languages = Boot(language).LanguageSettings;
        // Reads the shipped file for the given code, for example landata_PL.txt.
        string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Languages", "landata_" + language + ".txt"));
        var sections = new (string header, object section)[] { ("Main Menu Section", languages.MainMenu), ("In Game Section", languages.Game),
            ("Pause Menu Section", languages.PauseMenu), ("Options Section", languages.Options), ("Credits Section", languages.Credits) };

        foreach (var (header, section) in sections)
        {
            // LastIndexOf takes the final occurrence of the header, because a section reads its
            // last block.
            string block = text.Substring(text.LastIndexOf(header));
            // Entries lie between the first braces after the header and are split on ';'. Text
            // after the last ';' is not an entry, hence the Length - 1 below.
            string[] entries = block.Substring(block.IndexOf('{') + 1, block.IndexOf('}') - block.IndexOf('{') - 1).Split(';');
            // MetadataToken order follows declaration order, which pairs the n-th getter with the
            // n-th entry.
            PropertyInfo[] getters = section.GetType().GetProperties().OrderBy(p => p.MetadataToken).ToArray();
            Assert.Equal(entries.Length - 1, getters.Length);
            for (int i = 0; i < getters.Length; i++)
                Assert.Equal(entries[i].TrimStart(), getters[i].GetValue(section));
        }
    }

    [Theory]
    [InlineData(typeof(MainMenuSection), "Main Menu Section")]
    [InlineData(typeof(GameSection), "In Game Section")]
    [InlineData(typeof(PauseMenuSection), "Pause Menu Section")]
    [InlineData(typeof(OptionsSection), "Options Section")]
    [InlineData(typeof(CreditsSection), "Credits Section")]
    public void SectionsReadTheLastHeaderSkipLeadingBlanksAndDropAnEntryWithoutSemicolon(Type type, string header)
    {
        // There are two blocks under the same header, and the old one must be ignored. In the new
        // one, ' \t A b ' keeps its trailing space and '\tC' becomes 'C'. 'D}' has no ';', so
        // there is no third entry.
        object section = Activator.CreateInstance(type, new object[] { new TextAsset(header + "\n{Old;Old;Old;}\n" + header + "\n{\n \t A b ;\n\tC;D}") });
        PropertyInfo[] getters = type.GetProperties().OrderBy(p => p.MetadataToken).ToArray();

        Assert.Equal("A b ", getters[0].GetValue(section));
        Assert.Equal("C", getters[1].GetValue(section));
        // Reflection wraps the getter's IndexOutOfRangeException in a TargetInvocationException.
        Assert.IsType<IndexOutOfRangeException>(Assert.Throws<TargetInvocationException>(() => getters[2].GetValue(section)).InnerException);
    }

    [Fact]
    public void GameStartsWithANewFileInTheMenusLanguage()
    {
        GameStatus game = Boot("PL");

        // A new file draws a key path from 1 to 5.
        Assert.InRange(game.File.KeyPath, 1, 5);
        Assert.Equal(LanguageManager.Languages.Polish, game.LanguageSettings.Language);
        Assert.Equal(LanguageManager.Languages.Polish, game.File.UserSettings.Language);
        Assert.Equal(new[] { "Nowa gra", "Wczytaj grę", "Opcje", "Twórcy", "Wyjście" }, MainPageTexts());
        // The chosen language is stored by its enum name.
        Assert.Equal("Polish", File.ReadAllText("lastLanguage.txt"));
        // The main page stays hidden while the intro plays.
        Assert.False(Find<MainMenuController>().MainPage.activeSelf);
    }

    [Fact]
    public void KeyPathIsOneToFiveUnlessFixed()
    {
        GameStatus game = Boot();
        // Over 300 resets every path from 1 to 5 should appear. With uniform draws, the chance of
        // missing one is about 5 × 0.8^300, below 10^-28.
        var paths = Enumerable.Range(0, 300).Select(i => { game.ResetGameFile(); return (int)game.File.KeyPath; }).Distinct().OrderBy(p => p);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, paths);

        // A fixed key path overrides the random draw.
        game.MyKeyPath = 6;
        game.ResetGameFile();
        Assert.Equal(6, game.File.KeyPath);
    }

    [Theory]
    [InlineData(null, LanguageManager.Languages.English)]
    [InlineData("German", LanguageManager.Languages.German)]
    [InlineData("Elvish", LanguageManager.Languages.English)]
    public void AnotherWordStartsInTheLastSavedLanguageElseEnglish(string saved, LanguageManager.Languages expected)
    {
        // With null no file is written here. An unknown name such as Elvish also falls back to
        // English.
        if (saved != null) File.WriteAllText("lastLanguage.txt", saved);

        // The code XX matches no language, so the saved language or English is used.
        Assert.Equal(expected, Boot("XX").LanguageSettings.Language);
        Assert.Equal(Find<GameStatus>().LanguageSettings.MainMenu.NewGame, MainPageTexts()[0]);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheMainPageShowsWhenTheIntroIsSkippedOrHasPlayed(bool skip)
    {
        Boot();
        // One second into the intro, the main page is still hidden.
        Host.Run(1);
        Assert.False(Find<MainMenuController>().MainPage.activeSelf);

        if (skip) Host.Keys.Add(KeyCode.Space);
        // Space skips the intro within 0.3 s and sends the Stop trigger. Without it, the page
        // shows after the full intro length.
        Host.Run(skip ? 0.3f : MainMenuScene.IntroLength, 0.1f);

        Assert.True(Find<MainMenuController>().MainPage.activeSelf);
        Assert.Equal(skip, Find<Animator>().Triggers.Contains("Stop"));
    }

    [Fact]
    public void ChangingTheLanguageRewritesTextsAndFontsAndSavesTheChoice()
    {
        GameStatus game = Boot();
        OptionsManager options = OpenOptions();

        options.ShowLanguagePage();
        // The dropdown positions follow the order of the Languages enum.
        options.LanguagePage.GetComponentInChildren<Dropdown>().value = (int)LanguageManager.Languages.German;
        options.ChangeLanguage();

        Assert.Equal(LanguageManager.Languages.German, game.File.UserSettings.Language);
        Assert.Equal("German", File.ReadAllText("lastLanguage.txt"));
        // Every Text, inactive ones included, must switch to the German font.
        Assert.All(Resources.FindObjectsOfTypeAll(typeof(Text)) as Text[], t => Assert.Same(game.font_DE, t.font));
        Assert.Equal("Neues Spiel", MainPageTexts()[0]);
        Assert.Equal(game.LanguageSettings.Options.Graphics, options.OptionsPage.GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { game.LanguageSettings.Options.Music, game.LanguageSettings.Options.SoundEffects }, options.SoundPage.GetComponentsInChildren<Text>(true).Select(t => t.text));
    }

    [Fact]
    public void SavedGamesAreReadSortedBySlotAndAnEmptyFolderGivesNone()
    {
        GameStatus game = Boot();
        Assert.Empty(game.LoadAllFiles());

        string saves = Path.Combine(Application.persistentDataPath, "Saves");
        // The files are written out of order so that the loader's sort by slot shows. Key path
        // slot+1 ties each file to its slot.
        foreach (byte slot in new byte[] { 2, 0, 1 })
        {
            GameFile file = new GameFile((byte)(slot + 1), 2, 3, 0, 0) { SlotNumber = slot, Difficulty = GameFile.DifficultyLevel.Hard };
            // IncludeFields makes System.Text.Json write public fields as well as properties.
            File.WriteAllText(Path.Combine(saves, "slot" + slot + ".sav"), JsonSerializer.Serialize(file, new JsonSerializerOptions { IncludeFields = true }));
        }
        // A file in the folder that is not a save must be skipped.
        File.WriteAllText(Path.Combine(saves, "notes.txt"), "");

        GameFile[] files = game.LoadAllFiles();
        Assert.Equal(new byte[] { 0, 1, 2 }, files.Select(f => f.SlotNumber));
        Assert.Equal(new byte[] { 1, 2, 3 }, files.Select(f => f.KeyPath));
        Assert.All(files, f => Assert.Equal(3, f.OpenedDoors.Length));
        Assert.All(files, f => Assert.Equal(GameFile.DifficultyLevel.Hard, f.Difficulty));
    }

    [Fact]
    public void OptionsFillTheirListsAndApplyAndSaveTheChoices()
    {
        Screen.resolutions = new[] { new Resolution { width = 800, height = 600, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        // The current resolution is the second entry, so the list should preselect index 1.
        Screen.currentResolution = Screen.resolutions[1];
        QualitySettings.SetQualityLevel(2);
        GameStatus game = Boot();
        // The music source is expected to take the music volume, and the Door source the effects
        // volume.
        AudioSource music = Add<AudioSource>("MainMenuMusic"), effect = Add<AudioSource>("Door");
        music.clip = new AudioClip { length = 60 };
        music.Play();
        OptionsManager options = OpenOptions();
        Dropdown[] lists = options.GraphicsPage.GetComponentsInChildren<Dropdown>();

        // Each resolution is listed as width x height @ refresh rate.
        Assert.Equal(new[] { "800 x 600 @ 60Hz", "1920 x 1080 @ 60Hz" }, lists[0].options);
        Assert.Equal(1, lists[0].value);
        Assert.Equal(QualitySettings.names, lists[1].options);
        Assert.Equal(2, lists[1].value);
        Assert.Equal(10, options.GraphicsPage.GetComponentInChildren<Slider>().value);
        Assert.Equal(game.LanguageSettings.Options.SelectResolution, options.GraphicsPageTexts[0].text);

        options.ShowSoundPage();
        // Showing one page hides the other two.
        Assert.Equal(new[] { false, false, true }, new[] { options.GraphicsPage, options.LanguagePage, options.SoundPage }.Select(p => p.activeSelf));
        options.ShowGraphicsPage();
        Assert.True(options.GraphicsPage.activeSelf && !options.SoundPage.activeSelf);

        lists[0].value = 0;
        options.ChangeResolution();
        lists[1].value = 4;
        options.ChangeGraphics();
        Assert.Equal(Screen.resolutions[0], Screen.currentResolution);
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        // The sliders run in percent: 50 becomes brightness 0.5 and the midpoint ambient colour,
        // and 30 and 70 below become volumes 0.3 and 0.7.
        options.GraphicsPage.GetComponentInChildren<Slider>().value = 50;
        options.ChangeBrightness();
        Assert.Equal(0.5f, game.File.UserSettings.Brightness);
        Assert.Equal(Color.Lerp(game.DarknestBrightness, game.LightnestBrightness, 0.5f), RenderSettings.ambientLight);

        options.ShowSoundPage();
        Slider[] sounds = options.SoundPage.GetComponentsInChildren<Slider>();
        sounds[0].value = 30;
        sounds[1].value = 70;
        options.ChangeMusicVolume();
        options.ChangeEffectsSoundsVolume();
        Assert.Equal(0.3f, music.volume);
        // Changing the volume must not stop the music.
        Assert.True(music.isPlaying);
        Assert.Equal(0.7f, effect.volume);
        Assert.Equal(0.3f, game.File.UserSettings.MusicVolume);
        Assert.Equal(0.7f, game.File.UserSettings.SoundsVolume);
    }

    /// <summary>
    /// Rows: toggle on with a pad keeps Joystick input and turns checking on. On without a pad
    /// keeps Joystick input but turns the toggle off. Off with a pad switches to Keyboard. Off
    /// without a pad switches to Keyboard and turns checking on.
    /// </summary>
    [Theory]
    [InlineData(true, true, Settings.InputType.Joystick, true, true)]
    [InlineData(true, false, Settings.InputType.Joystick, false, false)]
    [InlineData(false, true, Settings.InputType.Keyboard, false, false)]
    [InlineData(false, false, Settings.InputType.Keyboard, true, false)]
    public void TheJoystickToggleFollowsTheConnectedDevices(bool on, bool connected, Settings.InputType input, bool check, bool stillOn)
    {
        GameStatus game = Boot();
        OptionsManager options = OpenOptions();
        game.File.UserSettings.Input = Settings.InputType.Joystick;
        // Checking is reset first, so the assertion shows whether the change turned it on.
        game.CheckJoystick = false;
        // An empty name counts as no pad, so only the Pad entry makes one connected.
        Host.JoystickNames = connected ? new[] { "", "Pad" } : new[] { "" };
        Toggle toggle = options.GetComponentInChildren<Toggle>();

        toggle.isOn = on;
        options.ChangeUseJoystick();

        Assert.Equal(input, game.File.UserSettings.Input);
        Assert.Equal(check, game.CheckJoystick);
        Assert.Equal(stillOn, toggle.isOn);
    }
}
