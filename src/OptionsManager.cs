/*
 * Drives the options menu. Start finds GameStatus and fills the graphics, language, sound and
 * input controls from the system and the saved UserSettings. Each Change method is a UI callback
 * that writes a control's value back to those settings and applies it at once. Controls and labels
 * are found by their order among each page's children, so the hierarchy order matters. The Show
 * methods switch which of the three sub-pages is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class OptionsManager : MonoBehaviour {
    /// <summary>
    /// OptionsPage holds the labels set by InitializeLanguage; the other three are sub-pages shown
    /// one at a time.
    /// </summary>
    public GameObject OptionsPage, GraphicsPage, LanguagePage, SoundPage;

    public Text[] GraphicsPageTexts;

    private GameStatus gameStatus;

    void Start(){
        gameStatus = FindObjectOfType(typeof(GameStatus)) as GameStatus;
        Initialize();
    }

    private void Initialize(){
        InitializeLanguage();    

        Dropdown[] gd = GraphicsPage.GetComponentsInChildren<Dropdown>();
        
        gd[0].ClearOptions();
        List<string> resolutions = new List<string>();
        short index = 0;

        // The dropdown lists Screen.resolutions in order, so its value is also an index into that
        // array for ChangeResolution. If the current resolution matches none, the first entry
        // stays selected.
        for (short i = 0; i < Screen.resolutions.Length; i++){
            resolutions.Add(Screen.resolutions[i].ToString());

            if (Screen.currentResolution.Equals(Screen.resolutions[i]))
                index = i;
        }

        gd[0].AddOptions(resolutions); 
        gd[0].value = index;

        gd[1].ClearOptions();
        gd[1].AddOptions(new List<string>(QualitySettings.names));
        gd[1].value = QualitySettings.GetQualityLevel();
        
        Dropdown language = LanguagePage.GetComponentInChildren<Dropdown>();
        language.ClearOptions();
        language.AddOptions(new List<string>(Enum.GetNames(typeof(LanguageManager.Languages))));
        // The cast assumes each Languages value equals its position in the Enum.GetNames list.
        language.value = (int) gameStatus.LanguageSettings.Language;

        Slider brightness = GraphicsPage.GetComponentInChildren<Slider>();
        // Settings keep 0-1 values while the sliders show 0-100, so a saved 0.456 shows as 45.
        brightness.value = (int) (gameStatus.File.UserSettings.Brightness * 100);

        Slider[] sounds = SoundPage.GetComponentsInChildren<Slider>();
        sounds[0].value = (int)(gameStatus.File.UserSettings.MusicVolume * 100);
        sounds[1].value = (int)(gameStatus.File.UserSettings.SoundsVolume * 100);

        Toggle input = GetComponentInChildren<Toggle>();

        // The toggle being on means joystick input.
        if (gameStatus.File.UserSettings.Input == Settings.InputType.Joystick)
            input.isOn = true;
        else
            input.isOn = false;
    }

    /// <summary>
    /// Labels are assigned by child order: on OptionsPage, the first five Text components get
    /// graphics, language, sound, back and joystick.
    /// </summary>
    public void InitializeLanguage(){
        OptionsSection optionsSection = gameStatus.LanguageSettings.Options;

        Text[] textComponents = OptionsPage.GetComponentsInChildren<Text>();

        textComponents[0].text = optionsSection.Graphics;
        textComponents[1].text = optionsSection.Language; 
        textComponents[2].text = optionsSection.Sound;
        textComponents[3].text = optionsSection.Back;
        textComponents[4].text = optionsSection.Joystick;

        GraphicsPageTexts[0].text = optionsSection.SelectResolution;
        GraphicsPageTexts[1].text = optionsSection.SelectGraphics;
        GraphicsPageTexts[2].text = optionsSection.Brightness;

        // The true argument includes inactive children, so hidden pages are labelled too.
        textComponents = LanguagePage.GetComponentsInChildren<Text>(true);

        textComponents[0].text = optionsSection.SelectLanguage;

        textComponents = SoundPage.GetComponentsInChildren<Text>(true);
        textComponents[0].text = optionsSection.Music;
        textComponents[1].text = optionsSection.SoundEffects;
    }

    public void ShowGraphicsPage(){
        LanguagePage.SetActive(false);
        SoundPage.SetActive(false);
        GraphicsPage.SetActive(true);
    }

    public void ShowLanguagePage(){
        GraphicsPage.SetActive(false);
        SoundPage.SetActive(false);
        LanguagePage.SetActive(true);
    }

    public void ShowSoundPage(){
        GraphicsPage.SetActive(false);
        LanguagePage.SetActive(false);
        SoundPage.SetActive(true);
    }

    public void ChangeResolution(){
        Dropdown[] gd = GraphicsPage.GetComponentsInChildren<Dropdown>();
        // Always switches to full screen at the chosen mode's width, height and refresh rate.
        Screen.SetResolution(Screen.resolutions[gd[0].value].width, Screen.resolutions[gd[0].value].height, true, Screen.resolutions[gd[0].value].refreshRate);
    }

    public void ChangeGraphics(){
        Dropdown[] gd = GraphicsPage.GetComponentsInChildren<Dropdown>();
        QualitySettings.SetQualityLevel(gd[1].value);             
    }

    public void ChangeBrightness(){
        Slider Brightness = GraphicsPage.GetComponentInChildren<Slider>();
        // A slider value of 40 stores 0.4 and sets the ambient light 40% of the way from the
        // darkest to the lightest color, the same blend LevelManager applies at scene start.
        gameStatus.File.UserSettings.Brightness = Brightness.value / 100f;
        RenderSettings.ambientLight = Color.Lerp(gameStatus.DarknestBrightness, gameStatus.LightnestBrightness, Brightness.value / 100f);
    }

    public void ChangeLanguage(){
        Dropdown language = LanguagePage.GetComponentInChildren<Dropdown>();
        // Both the saved choice and the active language are updated.
        gameStatus.File.UserSettings.Language = (LanguageManager.Languages) language.value;
        gameStatus.LanguageSettings.Language = (LanguageManager.Languages) language.value;
    }

    public void ChangeMusicVolume(){
        Slider[] sounds = SoundPage.GetComponentsInChildren<Slider>();
        float value = sounds[0].value / 100f;
        gameStatus.File.UserSettings.MusicVolume = value;

        // In game scenes a MusicController plays the music. In the "MainMenuHUD" scene, the
        // AudioSource on the object named "MainMenuMusic" does, and only the first one found is
        // changed.
        if (SceneManager.GetActiveScene().name != "MainMenuHUD"){
            MusicController Music = FindObjectOfType(typeof(MusicController)) as MusicController;
            Music.Volume = gameStatus.File.UserSettings.MusicVolume;
        }
        else{
            AudioSource[] Audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

            for(short i = 0; i <= Audios.Length - 1; i ++){
                if(Audios[i].gameObject.name == "MainMenuMusic"){
                    Audios[i].volume = gameStatus.File.UserSettings.MusicVolume;
                    break;
                }
            }
        }       
    }

    public void ChangeEffectsSoundsVolume(){
        Slider[] sounds = SoundPage.GetComponentsInChildren<Slider>();
        float value = sounds[1].value / 100f;
        gameStatus.File.UserSettings.SoundsVolume = value;

        // FindObjectsOfTypeAll also returns sources on inactive objects, so sounds enabled later
        // already use the new volume. The music source, whose name depends on the scene, is left
        // out.
        AudioSource[] AllAudios = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];

        if(SceneManager.GetActiveScene().name != "MainMenuHUD"){
            for (short i = 0; i <= AllAudios.Length - 1; i ++){
                if (AllAudios[i].gameObject.name != "MusicController")
                    AllAudios[i].volume = gameStatus.File.UserSettings.SoundsVolume;
            }
        }
        else{
            for (short i = 0; i <= AllAudios.Length - 1; i ++){
                if (AllAudios[i].gameObject.name != "MainMenuMusic")
                    AllAudios[i].volume = gameStatus.File.UserSettings.SoundsVolume;
            }
        }
    }

    public void ChangeUseJoystick(){
        Toggle input = GetComponentInChildren<Toggle>();
        bool isConnected = CheckJoystickNames();

        // Turning the toggle on with no joystick connected switches it back off and leaves the
        // saved input unchanged.
        if(input.isOn){
            if(isConnected){
                gameStatus.File.UserSettings.Input = Settings.InputType.Joystick;
                gameStatus.CheckJoystick = true;
            }
            else
                input.isOn = false;
        }
        else{
            // Switching off always saves keyboard input; CheckJoystick is set true only when no
            // joystick is connected.
            if (isConnected){
                gameStatus.File.UserSettings.Input = Settings.InputType.Keyboard;
                gameStatus.CheckJoystick = false;
            }
            else{
                gameStatus.File.UserSettings.Input = Settings.InputType.Keyboard;
                gameStatus.CheckJoystick = true;
            }
        }
    }

    /// <summary>
    /// Empty names are skipped, so only a non-empty name counts as a connected joystick.
    /// </summary>
    private bool CheckJoystickNames(){
        string[] names = Input.GetJoystickNames();

        foreach (string element in names){
            if (element != string.Empty)
                return true;
        }

        return false;
    }
}
