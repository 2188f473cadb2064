/*
 * On entering the menu it shows the cursor, starts menu music and reports the completed-level
 * count to the portal; Escape quits.
 */
using UnityEngine;

public class Menu : MonoBehaviourBase
{
    void Start()
    {
        Screen.showCursor = true;

        MusicManager.Instance.PlayMenuSong();

        Kongregate.Instance.LevelWon(PersistentPlayerData.Instance.LevelDoneAmount);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
