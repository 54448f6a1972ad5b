using UnityEngine;

/// <summary>
/// Odpowiedzialny za zarządzanie słowami z pliku.
/// </summary>
[System.Serializable]
public class GameSection
{
    /// <summary>
    /// Treść.
    /// </summary>
    [SerializeField]
    string[] content;

    /// <summary>
    /// Kreator.
    /// </summary>
    /// <param name="File">Plik języka.</param>
    public GameSection(TextAsset File)
    {
        // The array size is the number of ';' after the last "In Game Section" up to the first
        // '}'. A ';' before the '{' would add an extra empty slot.
        content = new string[GetTextsQuantity(File)];
        bool found = false;
        string txt = string.Empty;
        // Only the last occurrence of the header is parsed.
        int j = File.text.LastIndexOf("In Game Section");
        int c = 0;
        // Scanning switches on at the first '{'. Each ';' stores the entry collected so far, and
        // the first '}' stops the scan.
        for (int i = j; i <= File.text.Length - 1; i++)
        {
            if (found)
            {
                if (File.text[i] == '}')
                {
                    break;
                }
                else if (File.text[i] == ';')
                {
                    content[c] = txt;
                    txt = string.Empty;
                    c += 1;
                }
                else
                {
                    // Leading characters below '!' (space, tab, newline) are skipped until the
                    // first visible character. After that, everything is kept, including spaces.
                    // For example, "{\n Continue;\n Back;}" gives "Continue" and "Back".
                    if (txt == string.Empty)
                    {
                        if (File.text[i] < '!')
                        { continue; }
                        else
                        { txt += File.text[i]; }
                    }
                    else
                    { txt += File.text[i]; }
                }
            }
            else if (File.text[i] == '{')
            {
                found = true;
            }
        }
    }

    /// <summary>
    /// Kontynuuj.
    /// </summary>
    public string Continue
    {
        // Indices 0 to 30 map to the order of entries in the file. The file needs at least 31
        // entries, or a property past the end throws IndexOutOfRangeException.
        get { return content[0]; }
    }
    /// <summary>
    /// Wróć.
    /// </summary>
    public string Back
    {
        get { return content[1]; }
    }
    /// <summary>
    /// Intro Chłopak 1.
    /// </summary>
    public string IntroBoy1
    {
        get { return content[2]; }
    }
    /// <summary>
    /// Intro Chłopak 2.
    /// </summary>
    public string IntroBoy2
    {
        get { return content[3]; }
    }
    /// <summary>
    /// Intro Dziewczyna 1.
    /// </summary>
    public string IntroGirl1
    {
        get { return content[4]; }
    }
    /// <summary>
    /// Intro Dziewczyna 2.
    /// </summary>
    public string IntroGirl2
    {
        get { return content[5]; }
    }
    /// <summary>
    /// Info 1.
    /// </summary>
    public string Tutorial1
    {
        get { return content[6]; }
    }
    /// <summary>
    /// Info 2.
    /// </summary>
    public string Tutorial2
    {
        get { return content[7]; }
    }
    /// <summary>
    /// Info 3.
    /// </summary>
    public string Tutorial3
    {
        get { return content[8]; }
    }
    /// <summary>
    /// Info 4.
    /// </summary>
    public string Tutorial4
    {
        get { return content[9]; }
    }
    /// <summary>
    /// Outro 1.
    /// </summary>
    public string Outro1
    {
        get { return content[10]; }
    }
    /// <summary>
    /// Outro 2.
    /// </summary>
    public string Outro2
    {
        get { return content[11]; }
    }
    /// <summary>
    /// Wskazówka - Podnoszenie przedmiotów.
    /// </summary>
    public string InfoPickUpKey
    {
        get { return content[12]; }
    }
    /// <summary>
    /// Wskazówka - Czytanie papieru.
    /// </summary>
    public string InfoGrabPaper
    {
        get { return content[13]; }
    }
    /// <summary>
    /// Wskazówka - Włączenie/Wyłączenie lampki.
    /// </summary>
    public string InfoUseLamp
    {
        get { return content[14]; }
    }
    /// <summary>
    /// Wskazówka - Wejdź do góry.
    /// </summary>
    public string InfoGoUpstairs
    {
        get { return content[15]; }
    }
    /// <summary>
    /// Wskazówka - Wejdź na dół.
    /// </summary>
    public string InfoGoDownstairs
    {
        get { return content[16]; }
    }
    /// <summary>
    /// Wskazówka - Wyjdź na zewnątrz.
    /// </summary>
    public string InfoGoOutside
    {
        get { return content[17]; }
    }
    /// <summary>
    /// Wskazówka - Wejdź do budynku.
    /// </summary>
    public string InfoGoInside
    {
        get { return content[18]; }
    }
    /// <summary>
    /// Wskazówka - usta używania/zamykania drzwi.
    /// </summary>
    public string InfoOpenDoor
    {
        get { return content[19]; }
    }
    /// <summary>
    /// Ładowanie.
    /// </summary>
    public string Loading
    {
        get { return content[20]; }
    }
    /// <summary>
    /// Informacja o śmierci.
    /// </summary>
    public string KillInfo
    {
        get { return content[21]; }
    }
    /// <summary>
    /// Wczytaj ostatni stan gry.
    /// </summary>
    public string LoadLastSave
    {
        get { return content[22]; }
    }
    /// <summary>
    /// Menu główne
    /// </summary>
    public string MainMenu
    {
        get { return content[23]; }
    }
    /// <summary>
    /// Za dużo przestrasz potwora.
    /// </summary>
    public string ScareLevelTooBig
    {
        get { return content[24]; }
    }
    /// <summary>
    /// Zapisz Stan Gry
    /// </summary>
    public string SaveGame
    {
        get { return content[25]; }
    }
    /// <summary>
    /// Slot
    /// </summary>
    public string Slot
    {
        get { return content[26]; }
    }
    /// <summary>
    /// Tak
    /// </summary>
    public string Yes
    {
        get { return content[27]; }
    }
    /// <summary>
    /// Nie
    /// </summary>
    public string No
    {
        get { return content[28]; }
    }
    /// <summary>
    /// Pusty
    /// </summary>
    public string Empty
    {
        get { return content[29]; }
    }
    /// <summary>
    /// Postępy zaraz zostaną zamazane.
    /// </summary>
    public string OverwriteSlot
    {
        get { return content[30]; }
    }

    /// <summary>
    /// This must count the same way as the constructor, or the constructor writes past the array.
    /// </summary>
    private int GetTextsQuantity(TextAsset File)
    {
        int temp = 0;
        int j = File.text.LastIndexOf("In Game Section");
        for (int i = j; i <= File.text.Length - 1; i++)
        {
            if (File.text[i] == '}')
            { break; }
            else if (File.text[i] == ';')
            { temp += 1; }
        }
        return temp;
    }
}
