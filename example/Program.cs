using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Starts the game as the engine does: loads the first scene, runs frames, and presses a key as a
// player would to skip the intro. Prints the texts that the main menu then shows.
string language = args.Length > 0 ? args[0] : "";

SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name == "MainMenuHUD")
        MainMenuScene.Build(language);
};
SceneManager.LoadScene("MainMenuHUD");
Host.Run(1);

Host.Keys.Add(KeyCode.Space);
Host.Run(0.1f);
Host.Keys.Clear();

MainMenuController menu = UnityEngine.Object.FindObjectOfType(typeof(MainMenuController)) as MainMenuController;
if (!menu.MainPage.activeSelf)
{
    Console.Error.WriteLine("The main page is not shown.");
    return 1;
}
foreach (Text text in menu.MainPage.GetComponentsInChildren<Text>())
    Console.WriteLine(text.text);
return 0;
