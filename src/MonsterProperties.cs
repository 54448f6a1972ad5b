using System;

/// <summary>
/// Clase que contiene la variables que determinaran el comportamiento de los monstruos
/// </summary>
[Serializable]
public class MonsterProperties
{
    /// <summary>
    /// El tamaño del miedo que el monstruo da
    /// </summary>
    public FearMonster Fear = FearMonster.Medium;
    /// <summary>
    /// Intervalos de tiempo cada cuanto da susto
    /// </summary>
    public float IntervalScare = 1f;
    /// <summary>
    /// La distancia que debe estar el monstruo para que de un susto
    /// </summary>
    public float DistanceToScare = 1.8f;
    /// <summary>
    /// Variables de los distintos tamaños del miedo
    /// </summary>
    public enum FearMonster { Small = 15, Medium = 25, Large = 40 }
}
