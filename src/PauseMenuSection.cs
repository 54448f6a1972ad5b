/*
 * Reads the pause menu's seventeen strings from a language TextAsset, using the block after the
 * last "Pause Menu Section" header. GetTextsQuantity runs first and sizes the array by counting
 * ';' up to the first '}'. The constructor then walks the same text from '{', splitting at ';' and
 * stopping at '}'.
 */
using UnityEngine;
using System;

[Serializable]
public class PauseMenuSection{

    /// <summary>
    /// Filled in file order; BackGame through Accept map to slots 0-16, so the block must list at
    /// least seventeen entries in that order.
    /// </summary>
    [SerializeField]
    private string[] content;

    public PauseMenuSection(TextAsset File){
        content = new string[GetTextsQuantity(File)];
        bool sectionStarted = false;
        string text = String.Empty;

        int startIndex = File.text.LastIndexOf("Pause Menu Section");
        int indexText = 0;

        // When entries sit on separate indented lines, each is stored without its indent or line
        // break, because characters below '!' are skipped until an entry has started.
        for (int i = startIndex; i <= File.text.Length - 1; i++){
            if (sectionStarted){            
                if (File.text[i] == '}')
                    break;
                
                else if (File.text[i] == ';'){
                    content[indexText] = text;
                    text = String.Empty;
                    indexText++;
                }
                else{
                    // This test applies only before the first kept character; after that, spaces
                    // and other characters are copied.
                    if (text == String.Empty){
                        if (File.text[i] >= '!')
                            text += File.text[i];
                        else
                            continue;
                        
                    }
                    else
                        text += File.text[i];
                }
            }
            else if (File.text[i] == '{')
                sectionStarted = true;
        }
    }

    public string BackGame{ get{ return content[0]; } }
    public string LoadGame{ get{ return content[1]; } }
    public string Options{ get{ return content[2]; } }
    public string Extras{ get{ return content[3]; } }
    public string MainMenu{ get{ return content[4]; } }
    public string ExitGame{ get{ return content[5]; } }
    public string Back{ get{ return content[6]; } }
    public string Load{ get{ return content[7]; } }
    public string Slot{ get{ return content[8]; } }
    public string Empty{ get{ return content[9]; } }
    public string DialogLoad{ get{ return content[10]; } }
    public string DialogMainMenu{ get{ return content[11]; } }
    public string DialogExit{ get{ return content[12]; } }
    public string Yes{ get{ return content[13]; } }
    public string No{ get{ return content[14]; } }
    public string HiddenDrawings{ get{ return content[15]; } }
    public string Accept{ get{ return content[16]; } }

    private int GetTextsQuantity(TextAsset File){
        int textsQuantity = 0;

        // LastIndexOf picks the last header if the file repeats it.
        int startIndex = File.text.LastIndexOf("Pause Menu Section");

        for (int i = startIndex; i <= File.text.Length - 1; i++){   
            if (File.text[i] == '}')
                break;
            
            else if (File.text[i] == ';')
                textsQuantity++;
        }
        return textsQuantity;
    }    
}
