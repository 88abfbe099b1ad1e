/*
 * Sets its Text once in Start to the localized string for textID, finding the component if none is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class UITextBinder : MonoBehaviour
{

    public Text text;
    public string textID;


    void Start()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        text.text = TextManager.GetText(textID);
    }
}
