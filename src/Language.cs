using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Text;

/// <summary>
/// Persistent singleton holding key to text pairs for the current system language.
/// </summary>
public class Language: MonoBehaviour {
    // Singleton Pattern
    static Language instance = null;
    public static Language Instance { get { return instance; }    }

    static Hashtable langTable; // Hash Table

    void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject); // Don't destroy (**IMPORTANT)
            instance = this;
        } else if (instance != this) {
            // Another instance, destroy it.
            Destroy(gameObject);
            return;
        }

        // Load phone language
        LoadLanguage();
    }

    /// <summary>
    /// Load language from resources folder named after the system language (Example: English.txt)
    /// </summary>
    void LoadLanguage() {
        // Initialize
        string filePath = "Langs/" + Application.systemLanguage.ToString();
        // The file name must match the SystemLanguage name, e.g. Langs/English.
        TextAsset langFile = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        if (langFile == null) {
            // Stay calm! Load the English version.
            Debug.Log(filePath + " doesn't exists."
                                + " Load the default lang file.");
            // English is the fallback; if it is also missing the read below throws.
            langFile = (TextAsset)Resources.Load("Langs/English", typeof(TextAsset));
        }

        // The table is static, so it is reused rather than recreated.
        if (langTable == null) {
            langTable = new Hashtable();
        }

        // Clear any leftovers
        langTable.Clear();

        // Load .txt file and split it by line
        StringReader sr = new StringReader(Encoding.UTF8.GetString(langFile.bytes));
        while (true) {
            string line = sr.ReadLine();

            if (line == null) break;

            // Splits on the first whitespace only, so "Next Go on" gives key "Next" and value "Go
            // on".
            string[] split = line.Split((char[])null, 2);

            // Lines without a value are skipped; a repeated key makes Add throw.
            if (split.Length == 2) {
                langTable.Add(split[0], split[1]);
            }
        }
        sr.Close();
    }

    // Get a particular language
    public string GetLang(string key) {
        // Search in table
        if (langTable.ContainsKey(key)) {
            return (string)langTable[key];
        } else {
            // Error
            Debug.LogWarning("Language.cs: Key: " + key + " doesn't exists.");
            // Missing keys yield empty text rather than an exception, so the UI still builds.
            return string.Empty;
        }
    }
}
