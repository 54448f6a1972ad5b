using System;
using UnityEngine;

/// <summary>
/// One spawn point per path for a given key colour. Keys values run 0..8, so nine colours can each
/// get a KeySpawn entry.
/// </summary>
[Serializable]
public class KeySpawn
{
    /// <summary>
    /// Variable que representa el enum de la llave
    /// </summary>
    public Keys Key;
    /// <summary>
    /// SPawn de cada path
    /// </summary>
    [Header("Path 1")]
    public Transform SpawnPointPath1;
    /// <summary>
    /// Each path field is a separate Transform, so adding a seventh path means a new field here.
    /// </summary>
    [Header("Path 2")]
    public Transform SpawnPointPath2;
    [Header("Path 3")]
    public Transform SpawnPointPath3;
    [Header("Path 4")]
    public Transform SpawnPointPath4;
    [Header("Path 5")]
    public Transform SpawnPointPath5;
    [Header("Path 6")]
    public Transform SpawnPointPath6;
    /// <summary>
    /// Enum que contiene los distintos tipos de llaves
    /// </summary>
    public enum Keys { Red = 0, Green = 1, Blue = 2, Yellow = 3, Purple = 4, NavyBlue = 5, Gold = 6, Silver = 7, White = 8 }
}
