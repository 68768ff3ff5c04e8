/*
 * Keeps the player's saved data as one JSON string under a single PlayerPrefs key and exposes it
 * through a lazily loaded static instance. If no JSON is stored, it builds the data from separate
 * integer keys instead. Changes reach PlayerPrefs only when SaveToPlayerPrefs is called.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerJSON
{
    private static PlayerJSON instance;
    public static PlayerJSON Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.Log("create new PlayerJSON()");
                // Loaded on first access only; later reads return the same object until the setter
                // replaces it.
                instance = LoadFromPlayerPrefs();
                Debug.Log("Loaded PlayerJSON: Sessions = " + instance.sessions);
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private static string playerPref = "PLAYER_JSON";

    public int sessions;
    public int extraUnits;
    public int barracksOnLaterLevels;


    private static PlayerJSON LoadFromPlayerPrefs()
    {
        string json = GetJSON();
        Debug.Log("json: " + json);

        PlayerJSON result = null;
        // PlayerPrefs.GetString returns an empty string when the key is absent, which selects the
        // fallback branch.
        if (json.Length > 0)
        {
            result = JsonUtility.FromJson<PlayerJSON>(json);
        } else
        {
            // new user - probably didn't save a playerPref value
            result = new PlayerJSON();
            // Reads the separate integer keys, which give 0 when absent; barracksOnLaterLevels has
            // no such key and stays 0.
            result.sessions = PlayerPrefs.GetInt("SESSIONS");
            result.extraUnits = PlayerPrefs.GetInt("EXTRA_UNITS");
            if (result.sessions == 0)
            {
                // A count of 0 becomes 1, so LoadApp treats this launch as the first session.
                result.sessions = 1;
            }
        }
        return result;
    }

    public static string GetJSON()
    {
        string json = PlayerPrefs.GetString(playerPref);
        return json;
    }

    public void SaveToPlayerPrefs()
    {
        string json = JsonUtility.ToJson(this);
        PlayerPrefs.SetString(playerPref, json);
    }
}
