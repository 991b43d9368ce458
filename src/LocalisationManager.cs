/*
 * Keeps one active instance that loads a language's key/value JSON from Resources into a
 * dictionary and answers text lookups along with a font for that language. MAwake must run before
 * anything reads instance. MStart then loads the saved language, loads its text and notifies
 * subscribers through UpdateTextMeth. ChangeLanguage repeats the load for a new language and saves
 * the choice to ES2 and ES3.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using SavingSystem;

public class LocalisationManager : MonoBehaviour,SavingScript ,SavingAssets
{
    public static LocalisationManager instance;


    string missingTextString = "Missing text";
    /// <summary>
    /// Set when ILoadMethod finds no saved language file.
    /// </summary>
    internal static bool isNew;

    public string ISaveID => "localisation";

    public string ISubFolder => GameGUI.settingsSubFolder;

    private Dictionary<string, string> localisedText;

    [Serializable]
    public struct LanguagesStruct
    {
        public Langs language;
        public string path;
        public Font[] font;
    }

    public LanguagesStruct[] allLangauges;

    private Langs currentLang;

    /// <summary>
    /// Falls back to English while no instance exists, so text components can ask before MAwake has
    /// run.
    /// </summary>
    public static Langs CurrentLang
    {
        get
        {
            if (instance == null)
                return Langs.English;
            return instance.currentLang;
        }
    }
    /// <summary>
    /// Indexes by the enum's integer value, so allLangauges must hold one entry per Langs value in
    /// enum order. A language value of 2, for example, picks the third entry.
    /// </summary>
    LanguagesStruct currentLangStruct
    {
        get
        {
            return allLangauges[(int)currentLang];
        }
    }

    public delegate void UpdateText(Langs lang);

    /// <summary>
    /// Text components add themselves in OnEnable; BeginLoadText invokes every subscriber once
    /// loading finishes.
    /// </summary>
    public static UpdateText UpdateTextMeth;

    private bool isReady;

    public void MAwake()
    {
        instance = this;
    }

    public void MStart()
    {
        ((SavingScript)this).ILoadMethod();
        StartCoroutine(BeginLoadText(currentLangStruct.path));

    }


    /// <summary>
    /// Loads the file, checks isReady once per frame until it is set, and then notifies any
    /// subscribers with the current language.
    /// </summary>
    private IEnumerator BeginLoadText(string fileName)
    {
        LoadLocalisedText(fileName);

        while (!isReady)
        {
            yield return null;
        }

        if (UpdateTextMeth != null)
        {
            UpdateTextMeth(currentLang);        //////// Update text
        }
    }

    /// <summary>
    /// isReady stays false while the dictionary is rebuilt, so GetIsReady reports false meanwhile.
    /// The resource must be a TextAsset under Resources, and keys must be unique, since
    /// Dictionary.Add throws on a repeat.
    /// </summary>
    private void LoadLocalisedText(string fileName)
    {
        isReady = false;
        localisedText = new Dictionary<string, string>();
        LocalisationData loadedData = JsonUtility.FromJson<LocalisationData>((Resources.Load(fileName) as TextAsset).ToString());

        for (int i = 0; i < loadedData.items.Length; i++)
        {
            localisedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        isReady = true;
    }

    /// <summary>
    /// An out-of-range fontID falls back to 0: asking for font 3 when the language has 2 fonts
    /// returns font 0. An unknown key returns "Missing text". The current language needs at least
    /// one font.
    /// </summary>
    public string GetLocalisedValue(string key, out Font font, int fontID = 0)
    {
        string result = missingTextString;

		if (fontID >= currentLangStruct.font.Length)
		{
            fontID = 0;
		}

		font = currentLangStruct.font[fontID];


		if (localisedText.ContainsKey(key))
        {
            result = localisedText[key];
        }
        return result;
    }



    public static bool GetIsReady()
    {
        return instance != null && instance.isReady;
    }

    #region INTERFACE

    /// <summary>
    /// Requests are ignored while text is loading or when the language is already current. The
    /// language is assigned before the load starts because currentLangStruct reads it.
    /// </summary>
    public void ChangeLanguage(Langs lang)
    {
        if (!isReady || currentLang == lang)
            return;

        currentLang = lang;
        StartCoroutine(BeginLoadText(currentLangStruct.path));
        ((SavingScript)this).ISaveMethod();
    }
    #region SAVE
    void SavingScript.ISaveMethod()
    {
        ES2.Save((int)currentLang, GameControl.currentDir + "Language/currentLanguage.es");
        SaveES3Data();
    }

    /// <summary>
    /// A saved language is loaded and copied to ES3. Without a save file the manager marks itself
    /// new and writes the current in-memory value.
    /// </summary>
    void SavingScript.ILoadMethod()
    {
        if (ES2.Exists(GameControl.currentDir + "Language/currentLanguage.es"))
        {
            currentLang = (Langs)ES2.Load<int>(GameControl.currentDir + "Language/currentLanguage.es");

            SaveES3Data();
        }
        else
        {
            isNew = true;
            ((SavingScript)this).ISaveMethod();
        }
    }

    private void SaveES3Data()
    {
        ES3.Save<int>("currentLanguage", (int)currentLang, GameControl.currentDir + "Language/currentLanguage.es3");

    }

    /// <summary>
    /// Deletes both saved copies but leaves the in-memory language unchanged.
    /// </summary>
    void SavingScript.IResetSave()
    {
        ES2.Delete(GameControl.currentDir + "Language/currentLanguage.es");
        ES3.DeleteFile(GameControl.currentDir + "Language/currentLanguage.es3");

    }

    [Serializable]
    public struct Settings_Localisation
    {
        [SerializeField] public int _language;
    }



    /// <summary>
    /// Packs the language as its integer value.
    /// </summary>
    public object IGetAttributes()
    {
        Settings_Localisation _data = new Settings_Localisation
        {
            _language = (int)currentLang,
        };
        return _data;
    }

    /// <summary>
    /// The cast throws for any other type. The language is only assigned: no text is reloaded and
    /// no subscriber is told.
    /// </summary>
    public void ISetAttributes(object obj)
    {
        Settings_Localisation _data = (Settings_Localisation)obj;
        this.currentLang = (Langs)_data._language;


    }

    #endregion
    #endregion INTERFACE
}
