/*
 * Shared level choice and restart flag; Button writes both, TitleDisplay reads restarted.
 */
using UnityEngine;

public class GameSettings : PersistentSingletonMonoBehaviour<GameSettings>
{
    public int levelIndex;
    public bool restarted;
}
