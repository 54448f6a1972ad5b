using System;

/// <summary>
/// Serialized so Unity shows it in the Inspector. The enum values double as amounts: Minimum
/// interest adds 12, a Small fear adds 10. PercentRun is limited to 1..100 in the Inspector only,
/// so code can still set 0.
/// </summary>
[Serializable]
public class EventProperties
{
    /// <summary>
    /// Si el evento se puede repetir 2 o mas veces
    /// </summary>
    public bool Reusable = true;
    /// <summary>
    /// Probabilidad que el evento continue si el monstruo esta detras de el
    /// </summary>
    [UnityEngine.Range(1, 100)]
    public byte PercentRun = 60;
    /// <summary>
    /// Cantidad máxima del interes que el evento da
    /// </summary>
    public InterestMonsterEvent InterestMonster = InterestMonsterEvent.Minimum;
    /// <summary>
    /// Cantidad máxima del miedo que el evento da
    /// </summary>
    public FearEvent Fear = FearEvent.Small;
    /// <summary>
    /// Intervalos de tiempo cada cuanto da susto (Solo funciona en eventos persistentes)
    /// </summary>
    public float IntervalScare = 1f;
    /// <summary>
    /// La distancia que debe estar el monstruo para que de un susto (Solo funciona en eventos persistentes)
    /// </summary>
    public float DistanceToScare = 1f;

    /// <summary>
    /// Enum del interes que el evento da
    /// </summary>
    public enum InterestMonsterEvent { None = 0, Minimum = 12, Medium = 17, Maximum = 22 }
    /// <summary>
    /// Enum del miedo que el evento da
    /// </summary>
    public enum FearEvent { None = 0, Small = 10, Medium = 20, Large = 30}
}
