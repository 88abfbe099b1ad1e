/*
 * A text entry: an id plus two per-language strings, both null at first.
 */
using UnityEngine;

public class TextData
{
    public string id;
    public string[] lang;
    public TextData()
    {
        lang = new string[2];
    }
}
