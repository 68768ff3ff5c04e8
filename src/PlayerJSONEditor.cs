/*
 * Unlocks a text field for editing the stored player JSON. While locked, SaveChanges checks the
 * field for the unlock word and, if it matches, loads the stored JSON into the field. Once
 * unlocked, each SaveChanges call parses the field and, only if parsing succeeds, saves it and
 * makes it the live PlayerJSON instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerJSONEditor : MonoBehaviour
{
    private const string WORD_TO_UNLOCK = "riseup";

    [SerializeField]
    private InputField inputField;

    private bool locked = true;

    void Start()
    {
    }

    public void SaveChanges()
    {
        if (locked)
        {
           // ToLower makes the word match regardless of letter case.
           if (inputField.text.ToLower() == WORD_TO_UNLOCK)
            {
                locked = false;
                // Shows the raw stored string; with nothing saved yet, the field is left empty.
                inputField.text = PlayerJSON.GetJSON();
            }
        } else
        {
            Debug.Log("PlayerJSONEditor.SaveChanges()");
            try
            {
                // attempt to load text to make sure it is valid
                PlayerJSON testJson = JsonUtility.FromJson<PlayerJSON>(inputField.text);
                if (testJson != null)
                {
                    // if no errors loading text, save text to PlayerPref
                    testJson.SaveToPlayerPrefs();
                    // Replacing the instance makes later reads see the edited values without
                    // reloading from PlayerPrefs.
                    PlayerJSON.Instance = testJson;
                    Debug.Log("Saved new JSON to player Prefs: " + inputField.text);
                }
            }
            catch (Exception)
            {
                Debug.Log("Error loading text into PlayerJSON: " + inputField.text);
            }
            
        }
    }
}
