/*
 * Keeps a done flag for each name in levelNames. The flags are loaded from PlayerPrefs on first
 * load and saved as soon as a level is marked done, each under PrefLevelDone followed by the level
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PersistentPlayerData : PersistentSingletonMonoBehaviour<PersistentPlayerData>
{
    private const string PrefLevelDone = "PrefLevelDone";

    public string[] levelNames;

    private Dictionary<string, bool> levelDone;

    protected override void OnFirstLoad()
    {
        base.OnFirstLoad();

        LoadLevelData();
    }

    private void LoadLevelData()
    {
        levelDone = new Dictionary<string, bool>();
        foreach (var levelName in levelNames)
        {
            levelDone[levelName] = UnityHelper.PlayerPrefsGetBool(PrefLevelDone + levelName, false);
        }
    }

    void Update()
    {
        // Left Shift plus D plus F12 wipes all saved prefs. The flags are rebuilt as all false
        // before scene 0 reloads, so the menu reads cleared progress.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.D) && Input.GetKeyDown(KeyCode.F12))
        {
            // Let's Delete EVERYTHING!
            PlayerPrefs.DeleteAll();
            LoadLevelData();

            // Restart game
            Application.LoadLevel(0);
        }
    }

    /// <summary>
    /// Only names listed in levelNames are keys; any other id throws KeyNotFoundException.
    /// </summary>
    public bool IsLevelDone(string levelId)
    {
        return levelDone[levelId];
    }

    public void SetLevelDone(string levelId)
    {
        levelDone[levelId] = true;
        UnityHelper.PlayerPrefsSetBool(PrefLevelDone + levelId, true);
    }

    public int LevelDoneAmount
    {
        get {
            return levelNames.Count(levelName => IsLevelDone(levelName));
        }
    }
}
