using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plik zapisu gry.
/// </summary>
[Serializable]
public class GameFile
{
    public enum PlayMode { Girl, Boy }
    public enum DifficultyLevel { Easy, Medium, Hard }

    /// <summary>
    /// Ścieżka kluczy: który zestaw miejsc (1-6) dostają klucze, kawałki papieru i potwory.
    /// </summary>
    public byte KeyPath;
    public byte SlotNumber;
    /// <summary>
    /// Lampa, przy której gracz się pojawia; 0 oznacza pozycję startową.
    /// </summary>
    public byte LampID;
    public PlayMode Mode;
    public DifficultyLevel Difficulty;
    public Settings UserSettings = new Settings();

    public bool[] UnlockedRooms;
    public bool[] OpenedDoors;
    public bool[] CollectedPiecesPaper;
    public bool[] UnlockedSecretsWalls;
    /// <summary>
    /// Indeksowane wartością KeySpawn.Keys.
    /// </summary>
    public bool[] CollectedKeys = new bool[Enum.GetValues(typeof(KeySpawn.Keys)).Length];

    public GameFile() { }

    public GameFile(byte KeyPath, byte Rooms, byte Doors, byte PiecesPaper, byte SecretsWalls)
    {
        this.KeyPath = KeyPath;
        UnlockedRooms = new bool[Rooms];
        OpenedDoors = new bool[Doors];
        CollectedPiecesPaper = new bool[PiecesPaper];
        UnlockedSecretsWalls = new bool[SecretsWalls];
    }

    /// <summary>
    /// Wczytuje plik z folderu Saves (JSON pól).
    /// </summary>
    public void Load(string FileName)
    {
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(Application.persistentDataPath, "Saves", FileName)), this);
    }
}
