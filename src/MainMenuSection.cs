/*
 * Parses the main menu's localized strings from a language TextAsset. Both the constructor and
 * GetTextsQuantity scan from the last "Main Menu Section" header; the count sizes the array, which
 * the constructor then fills. Entries sit between '{' and '}' and each ends with ';'. Each
 * read-only property returns one fixed slot.
 */
using UnityEngine;
using System;

[Serializable]
public class MainMenuSection{

    /// <summary>
    /// Strings are stored in file order. The properties read slots 0-22, so the block needs at
    /// least 23 entries in that order.
    /// </summary>
    [SerializeField]
    private string[] content;

    public MainMenuSection(TextAsset File){
        content = new string[GetTextsQuantity(File)];
        bool sectionStarted = false;
        string text = String.Empty;

        int startIndex = File.text.LastIndexOf("Main Menu Section");
        int indexText = 0;

        // Example: "{ New Game; Load Game; }" yields "New Game" and "Load Game". Characters below
        // '!', such as spaces and line breaks, are dropped only before an entry starts, so inner
        // spaces stay. Text after the last ';' is discarded at '}'.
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

    public string NewGame{ get{ return content[0]; } }
    public string LoadGame{ get{ return content[1]; } }
    public string Options{ get{ return content[2]; } }
    public string Credits{ get{ return content[3]; } }
    public string Exit{ get{ return content[4]; } }
    public string Back{ get{ return content[5]; } }
    public string SelectCharacter{ get{ return content[6]; } }
    public string SelectDifficulty{ get{ return content[7]; } }
    public string Easy{ get{ return content[8]; } }
    public string Medium{ get{ return content[9]; } }
    public string Hard{ get{ return content[10]; } }
    public string Boy{ get{ return content[11]; } }
    public string Girl{ get{ return content[12]; } }
    public string StartNewGame{ get{ return content[13]; } }
    public string Load{ get{ return content[14]; } }
    public string Delete{ get{ return content[15]; } }
    public string StartInfo{ get{ return content[16]; } }
    public string Accept{ get{ return content[17]; } }
    public string SkipIntro{ get{ return content[18]; } }
    public string Version{ get{ return content[19]; } }
    public string InfoDelete{ get{ return content[20]; } }
    public string Yes{ get{ return content[21]; } }
    public string No{ get{ return content[22]; } }


    /// <summary>
    /// Counts every ';' from the header up to the first '}', so the array has a slot for each entry
    /// the constructor stores.
    /// </summary>
    private int GetTextsQuantity(TextAsset File){
        int textsQuantity = 0;

        int startIndex = File.text.LastIndexOf("Main Menu Section");

        for (int i = startIndex; i <= File.text.Length - 1; i++){   
            if (File.text[i] == '}')
                break;
            
            else if (File.text[i] == ';')
                textsQuantity++;
        }
        return textsQuantity;
    }    
}
