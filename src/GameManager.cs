/*
 * Holds one scene's session state (ended, won, or switching levels), which GameRunning combines
 * for other code to poll. Start sets up instructions, music and portal reporting; Update turns key
 * presses into menu return, restart or editor debug actions. Other code calls SetGameOver, SetWon
 * or RevertGameOver to show or hide the end message.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	public GameObject gameOverObject;
	public TextMesh gameOverText;
	public TextMesh restartText;

	public GameObject explaination;

	public bool GameRunning { get { return !GameOver && !SwitchingLevels; }}
	public bool GameOver { get; private set; }
	public bool WonGame { get; private set; }
	public bool SwitchingLevels { get; set; }

	// Use this for initialization
	void Start ()
	{
		Screen.showCursor = false;
		// Instructions appear only when levelIndex is 0.
		explaination.SetActive (PersistentSingletonMonoBehaviour<GameSettings>.Instance.levelIndex == 0);
		PersistentSingletonMonoBehaviour<MusicManager>.Instance.PlayIngamePlaylist();
		PersistentSingletonMonoBehaviour<Kongregate>.Instance.LevelWon (PersistentSingletonMonoBehaviour<PersistentPlayerData>.Instance.LevelDoneAmount);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackToMenu();
			// Returning keeps an R press in the same frame from also reloading this scene.
			return;
		}
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.F2))
			{
				explaination.SetActive(false);
			}
			if (Input.GetKeyDown(KeyCode.F1))
			{
				SingletonMonoBehaviour<TileManager>.Instance.SwitchLevel();
			}
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			Restart ();
		}
	}

	public void Restart()
	{
		// Time scale survives scene loads, so it is reset to normal before reloading.
		Time.timeScale = 1;
		PersistentSingletonMonoBehaviour<GameSettings>.Instance.restarted = true;
		Application.LoadLevel (Application.loadedLevel);
	}

	private void BackToMenu()
	{
		Time.timeScale = 1f;
		PersistentSingletonMonoBehaviour<GameSettings>.Instance.restarted = false;
		// The menu must be the scene just before this one in build order.
		Application.LoadLevel(Application.loadedLevel - 1);
	}

	public void SetGameOver(string message)
	{
		gameOverObject.SetActive(true);
		gameOverText.text = message;
		// Unlike SetWon, restartText and WonGame are left as they were.
		GameOver = true;
	}

	public void SetWon(string message)
	{
		gameOverObject.SetActive(true);
		gameOverText.text = message;
		restartText.text = "Press Esc to go back to the menu!";
		GameOver = true;
		WonGame = true;
	}

	public void RevertGameOver()
	{
		gameOverObject.SetActive(false);
		// WonGame is not cleared here.
		GameOver = false;
	}

}
