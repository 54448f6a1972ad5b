using System;
using UnityEngine;

/// <summary>
/// Clase que almacena las variables y estados de la habitación
/// </summary>
[Serializable]
public class RoomInfo
{
    /// <summary>
    /// Indice de la habitación
    /// </summary>
    public byte Index;
    /// <summary>
    /// GameObject de la caja que cubre la habitación
    /// </summary>
    public GameObject CoverBox;
}
