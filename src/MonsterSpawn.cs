using System;
using UnityEngine;

/// <summary>
/// Ties a monster spawn point to a path and a room. RoomIndex is signed so that -1 can mean outside
/// any room.
/// </summary>
[Serializable]
public class MonsterSpawn
{
    /// <summary>
    /// El path donde el spawn esta 
    /// </summary>
    public byte Path;
    /// <summary>
    /// El indice de la habitación donde el spawn esta (-1 quiere decir que es fuera de la habitación)
    /// </summary>
    public sbyte RoomIndex;
    /// <summary>
    /// Variable del punto del spawn
    /// </summary>
    public Transform Point;
}
