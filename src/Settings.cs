using System;

/// <summary>
/// Clase que contiene todas las opciones de configuración 
/// </summary>
[Serializable]
public class Settings
{
    /// <summary>
    /// Tipo del lenguaje
    /// </summary>
    public LanguageManager.Languages Language = LanguageManager.Languages.English;
    /// <summary>
    /// Tipo del input
    /// </summary>
    public InputType Input = InputType.Keyboard;
    /// <summary>
    /// Valor del brillo
    /// </summary>
    public float Brightness = 0.1f;
    /// <summary>
    /// Valor del sonido músical
    /// </summary>
    public float MusicVolume = 1f;
    /// <summary>
    /// Valor del sonido de efectos
    /// </summary>
    public float SoundsVolume = 1f;
    /// <summary>
    /// Enum de los tipos de input
    /// </summary>
    public enum InputType { Keyboard = 0, Joystick = 1 }
}
