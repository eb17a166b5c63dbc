using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// Stores UserSettings as Base64 XML under a single PlayerPrefs key; the filename argument is not
/// used.
/// </summary>
public static class SaveLoad
{

    /// <summary>
    /// Serializes classToSave as Xml and stores it Base64-encoded in the player preferences
    /// </summary>
    public static void Save(string filename, object classToSave)
    {
        // The serializer is fixed to UserSettings, so classToSave must be a UserSettings.
        var serializer = new XmlSerializer(typeof(UserSettings));
        MemoryStream stream = new MemoryStream();
        serializer.Serialize(stream, classToSave);
        string temp = Convert.ToBase64String(stream.ToArray());
        PlayerPrefs.SetString("serialize", temp);
    }

    /// <summary>
    /// Loads the stored Xml from the player preferences and returns the deserialized object
    /// </summary>
    public static object Load(string filename)
    {
        var serializer = new XmlSerializer(typeof(UserSettings));
        string temp = PlayerPrefs.GetString("serialize", "0");
        // The default "0" marks a missing key; Load then returns null and callers fall back to
        // defaults.
        if (temp == "0")
        {
            Debug.Log("PlayerprefNotFound");
            return null;
        }
        MemoryStream stream = new MemoryStream(Convert.FromBase64String(temp));
        return serializer.Deserialize(stream);

    }

    /// <summary>
    /// True whenever the key holds anything other than "0", whatever it contains.
    /// </summary>
    public static bool Exists(string filename)
    {
        string temp = PlayerPrefs.GetString("serialize", "0");
        if (temp != "0")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
