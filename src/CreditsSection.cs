/*
 * Reads the credits block of one language file into an array of strings and gives each entry out
 * by a fixed position. The constructor first calls GetTextsQuantity to size the array from the
 * count of semicolons after the last "Credits Section" heading. It then walks the same span,
 * collecting only after the first '{' and stopping at the first '}'. Each property reads a fixed
 * index, so the order of entries in the file decides which role gets which text.
 */
using UnityEngine;

/// <summary>
/// Odpowiedzialny za zarządzanie słowami z pliku.
/// </summary>
[System.Serializable]
public class CreditsSection
{
    /// <summary>
    /// Treść
    /// </summary>
    [SerializeField]
    string[] content;

    /// <summary>
    /// Kreator.
    /// </summary>
    /// <param name="File">Plik języka.</param>
    public CreditsSection(TextAsset File)
    {
        // The array is sized before the scan because each entry is written by index c when its ';'
        // is reached.
        content = new string[GetTextsQuantity(File)];
        bool found = false;
        string txt = string.Empty;
        // LastIndexOf picks the last occurrence of the heading, so a later copy of it in the file
        // wins over an earlier one.
        int j = File.text.LastIndexOf("Credits Section");
        int c = 0;

        for (int i = j; i <= File.text.Length - 1; i++)
        {
            if (found)
            {
                // Any text after the last ';' and before '}' is dropped, never stored.
                if (File.text[i] == '}')
                {
                    break;
                }
                else if (File.text[i] == ';')
                {
                    content[c] = txt;
                    txt = string.Empty;
                    c++;
                }
                else
                {
                    if (txt == string.Empty)
                    {
                        // Characters below '!' (space, tab, newline) are skipped only while the
                        // entry is still empty, so leading whitespace is trimmed but inner and
                        // trailing whitespace stays; "{ Lead Dev;\n Art;}" gives "Lead Dev" and
                        // "Art".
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
    /// Zwierzchnik.
    /// </summary>
    public string ProductionManager
    {
        get { return content[0]; }
    }
    /// <summary>
    /// Programiści.
    /// </summary>
    public string Programmers
    {
        get { return content[1]; }
    }
    /// <summary>
    /// Grafik 2D.
    /// </summary>
    public string Graphic2d
    {
        get { return content[2]; }
    }
    /// <summary>
    /// Grafik 3D.
    /// </summary>
    public string Graphic3d
    {
        get { return content[3]; }
    }
    /// <summary>
    /// Level Designer.
    /// </summary>
    public string LevelDesigner
    {
        get { return content[4]; }
    }
    /// <summary>
    /// Animator.
    /// </summary>
    public string Animator
    {
        get { return content[5]; }
    }
    /// <summary>
    /// Dźwięki.
    /// </summary>
    public string SoundEffectsManager
    {
        get { return content[6]; }
    }
    /// <summary>
    /// Muzyka
    /// </summary>
    public string MusicManager
    {
        get { return content[7]; }
    }
    /// <summary>
    /// Testerzy.
    /// </summary>
    public string Testers
    {
        get { return content[8]; }
    }
    /// <summary>
    /// Marketing
    /// </summary>
    public string Marketing
    {
        get { return content[9]; }
    }
    /// <summary>
    /// UI
    /// </summary>
    public string UIDesigner
    {
        get { return content[10]; }
    }
    /// <summary>
    /// Naciśnij w celu pominięcia...
    /// </summary>
    public string SkipCredits
    {
        get { return content[11]; }
    }

    /// <summary>
    /// Counts every ';' from the heading up to the first '}', which is the number of entries the
    /// constructor fills.
    /// </summary>
    private int GetTextsQuantity(TextAsset File)
    {
        int temp = 0;
        int j = File.text.LastIndexOf("Credits Section");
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
