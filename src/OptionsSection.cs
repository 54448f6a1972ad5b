/*
 * Extracts the options menu's strings from the block after the last "Options Section" header in a
 * language TextAsset. GetTextsQuantity counts the ';' terminators up to '}' to size the array, and
 * the constructor fills it. Twelve properties return fixed positions, which OptionsManager uses as
 * labels.
 */
using UnityEngine;
using System;

[Serializable]
public class OptionsSection{

    /// <summary>
    /// Slots 0-11 follow the order of entries in the file block, so a missing entry shifts every
    /// later property.
    /// </summary>
    [SerializeField]
    private string[] content;

    public OptionsSection(TextAsset File){
        content = new string[GetTextsQuantity(File)];
        bool sectionStarted = false;
        string text = String.Empty;

        int startIndex = File.text.LastIndexOf("Options Section");
        int indexText = 0;

        // Scanning waits for the first '{' after the header. Each ';' then closes an entry,
        // characters below '!' are skipped until an entry starts, and '}' stops reading. So "{
        // Graphics ;}" stores "Graphics " with its trailing space.
        for (int i = startIndex; i <= File.text.Length - 1; i++)
        {
            if (sectionStarted)
            {            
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

    public string Graphics{ get{ return content[0]; } }
    public string Language{ get{ return content[1]; } }
    public string Sound{ get{ return content[2]; } }
    public string SelectGraphics{ get{ return content[3]; } }
    public string SelectResolution{ get{ return content[4]; } }
    public string Brightness{ get{ return content[5]; } }
    public string SelectLanguage{ get{ return content[6]; } }
    public string Music{ get{ return content[7]; } }
    public string SoundEffects{ get{ return content[8]; } }
    public string Microphone{ get{ return content[9]; } }
    public string Joystick{ get{ return content[10]; } }
    public string Back{ get{ return content[11]; } }

    private int GetTextsQuantity(TextAsset File){
        int textsQuantity = 0;

        // Uses the same header search as the constructor, so both read the same block.
        int startIndex = File.text.LastIndexOf("Options Section");

        for (int i = startIndex; i <= File.text.Length - 1; i++){   
            if (File.text[i] == '}')
                break;
            
            else if (File.text[i] == ';')
                textsQuantity++;
        }
        return textsQuantity;
    }    
}
