/*
 * Serializable Inspector record that pairs a piece index with six spawn-point Transforms, one
 * field for each path numbered 1 to 6.
 */
using System;
using UnityEngine;

[Serializable]
public class PiecePaperSpawn
{
    public byte PieceIndex;

    /// <summary>
    /// SPawn de cada path
    /// </summary>
    [Header("Path 1")]
    public Transform SpawnPointPath1;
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
}
