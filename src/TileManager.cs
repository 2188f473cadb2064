using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds and manages all Tiles.
/// </summary>
public class TileManager : SingletonMonoBehaviour<TileManager> {

	public TextAsset levelsAsset;

	public Tile dirtPrefab;
	public Tile rollingStonePrefab;
	public Tile layingStonePrefab;
	public Tile solidStonePrefab;
	public Tile invisibleSolidStonePrefab;
	public Tile foodPrefab;
	public Tile lavaPrefab;
	public Tile goalPrefab;
	public PlayerTile playerTilePrefab;

	public float tileSize = 1;
	public int extraLines = 5;
	public float waitingTimeBetweenLevels = 1.0f;
	public Transform background;

	public float tickDelay = 0.15f;

	public List<Tile> Tiles { get; private set; }

	public HashSet<Tile> AllTiles { get; private set; }

	public Player player;

	public int TickFrame { get; private set; }


	public bool RewindingAllowed = false;
	public bool RewindingPossible => RewindingAllowed && (gameManager.GameRunning || gameManager.GameOver);
	public KeyCode rewindKey = KeyCode.Space;
	public bool IsRewinding => Input.GetKey(rewindKey) && RewindingAllowed;

	/// <summary>
	/// All level's contents.
	/// </summary>
	private List<string> levels;

	private Vector2 playerStartPosition;

	private int playerStartLength;

	private string currentLevelId;

	private Countdown tickCountdown;

	private GameManager gameManager;

	private void Awake() {
		Tiles = new List<Tile>();
		AllTiles = new HashSet<Tile>();
		LoadLevels();
		var gameSettings = GameSettings.Instance;
		LoadLevel(levels[gameSettings.levelIndex]);
		SpawnPlayer();

		// play sound
		SfxManager.Instance.PlayLevelStart();

		tickCountdown = new Countdown(tickDelay);
		TickFrame = -1;
		gameManager = GameManager.Instance;
	}

	private void LateUpdate() {
		
		// rewinding
		if (Input.GetKeyDown(rewindKey) && RewindingAllowed) {
			Revert();
			tickCountdown.Reset();
		}

		// normal tick handling
		if (tickCountdown.Update()) {
			if (IsRewinding) {
				Revert();
			}
			else {
				TickFrame++;
				foreach (var tile in Tiles) {
					tile.Tick();
				}
			}
		}
	}

	private void Revert() {

		if (gameManager.GameOver) {
			gameManager.RevertGameOver();
		}

		while (true) {

			// check if game can still be rewound
			if (TickFrame < 0) {
				return;
			}


			// do the rewinding for all tiles
			var revertedAnything = false;
			foreach (var tile in new List<Tile>(AllTiles)) {
				if (tile.Revert()) {
					revertedAnything = true;
				}
			}

			// stop rewinding after one more step back in time
			TickFrame--;
			if (revertedAnything) {
				break;
			}
		}
	}

	private void LoadLevels() {

		levels = new List<string>();

		var xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(levelsAsset.text);
		var documentNode = xml.FirstChild;
		var mainNodeList = documentNode.ChildNodes;

		foreach (XmlNode node in mainNodeList) {
			
			// skip comments
			if (node.Name.Equals("#comment")) {
				continue;
			}

			// set id the current level if it is the current level
			if (levels.Count == GameSettings.Instance.levelIndex) {
				this.currentLevelId = node.Attributes["id"].Value;

				// display title
				var titleDisplay = FindObjectOfType<TitleDisplay>();
				if (titleDisplay != null) {
					var title = node.Attributes["title"].Value;
					titleDisplay.Display(title);
				}
			}

			// add the level
			levels.Add(node.InnerText.Trim());
		}
	}

	private void SpawnPlayer() {

		// create player tiles
		PlayerTile previousPlayerTile = null;
		for (int i = 0; i < playerStartLength; i++) {

			// create player tile
			var playerTile = InstantiatePrefab(playerTilePrefab);
			playerTile.transform.parent = transform;
			playerTile.name = "PlayerTile #" + (i + 1);
			// place to start position
			playerTile.Tile.SetPosition((int)playerStartPosition.x, (int)playerStartPosition.y);
			// small offset for intro
			playerTile.transform.GetChild(0).SetLocalPosition(z: -1 + (i * 0.1f));

			// set gradient according to position
			playerTile.SetPercent((float)i / (playerStartLength - 1));

			// connect tiles together
			if (previousPlayerTile != null) {
				previousPlayerTile.NextPlayerTile = playerTile;
			}
			playerTile.PreviousPlayerTile = previousPlayerTile;
			previousPlayerTile = playerTile;

			// register player tile
			Tiles.Add(playerTile.Tile);
			AllTiles.Add(playerTile.Tile);
			if (player.PlayerFrontTile == null) {
				player.PlayerFrontTile = playerTile;
			}
			player.PlayerEndTile = playerTile;
		}
	}

	public void NewPlayerTile() {

		PlayerTile playerTile = InstantiatePrefab(playerTilePrefab);
		playerTile.transform.parent = transform;

		// place it above the existing end tile "invisibly"
		playerTile.Tile.SetPosition(player.PlayerEndTile.Tile.TileX, player.PlayerEndTile.Tile.TileY);

		// update end tile
		player.PlayerEndTile.NextPlayerTile = playerTile;
		playerTile.PreviousPlayerTile = player.PlayerEndTile;
		player.PlayerEndTile = playerTile;

		// register new tile
		Tiles.Add(playerTile.Tile);
		AllTiles.Add(playerTile.Tile);

		RefreshPlayerColors();
	}

	/// <summary>
	/// Removes the last player tile.
	/// </summary>
	public void RevertNewPlayerTile() {

		PlayerTile playerTile = player.PlayerEndTile;
		player.PlayerEndTile = playerTile.PreviousPlayerTile;
		player.PlayerEndTile.NextPlayerTile = null;
		RevertTile(playerTile.Tile);

		RefreshPlayerColors();
	}

	private void RefreshPlayerColors() {
		// immediately refresh player tile colors
		var playerTiles = player.PlayerTiles.ToList();
		for (int j = 0; j < playerTiles.Count; j++) {
			playerTiles[j].SetPercent((float)j / (playerTiles.Count - 1));
		}
	}

	private void LoadLevel(string text) {

		// make level design deterministic
		Random.seed = 0;

		// split the level into its lines
		var lines = text.Split('\n');
		var horizontalStart = -(lines[0].Length - 1) / 2;
		var verticalStart = lines.Length - extraLines;

		// create fixed border around the level
		MakeLine(horizontalStart, lines[0].Length, verticalStart + 1, 1, invisibleSolidStonePrefab);
		MakeLine(horizontalStart, lines[0].Length, verticalStart - lines.Length, 1, invisibleSolidStonePrefab);
		MakeLine(horizontalStart - 1, 1, verticalStart - lines.Length, lines.Length + 2, invisibleSolidStonePrefab);
		MakeLine(horizontalStart + lines[0].Length - 1, 1, verticalStart - lines.Length + 1, lines.Length + 1, invisibleSolidStonePrefab);

		// create level contents
		for (int i = 0; i < lines.Length; i++) {

			for (int j = 0; j < lines[i].Length; j++) {
				var x = horizontalStart + j;
				var y = verticalStart - i;

				char character = lines[i][j];

				// player start position
				if (char.IsDigit(character)) {
					playerStartPosition = new Vector2(x, y);
					playerStartLength = int.Parse(character.ToString());
					continue;
				}

				switch (character) {
					case 'X':
						CreateTile(x, y, solidStonePrefab);
						break;
					case 'o':
						CreateTile(x, y, rollingStonePrefab);
						break;
					case '-':
						CreateTile(x, y, layingStonePrefab);
						break;
					case '*':
						CreateTile(x, y, foodPrefab);
						break;
					case '.':
						// do not create dirt if something else has already been placed at this position
						if (GetTile(x, y) == null) {
							CreateTile(x, y, dirtPrefab);
						}
						break;
					case 'l':
						CreateTile(x, y, lavaPrefab);
						break;
					case 'g':
						CreateTile(x, y, goalPrefab);
						break;
					case ' ':
						// air
						break;
					case '\r':
						break;
					default:
						Debug.LogError("Unknown level character: '" + character + "'");
						break;
				}
			}
		}

		// place below view
		transform.SetLocalPosition(y: -(lines.Length + 1) * (tileSize / 2));
	}

	/// <summary>
	/// Creates tiles from the given prefab in the given area
	/// wherever there is no tile yet.
	/// </summary>
	private void MakeLine(int xStart, int xCount, int yStart, int yCount, Tile tilePrefab) {
		for (int x = xStart; x < xStart + xCount; x++) {
			for (int y = yStart; y < yStart + yCount; y++) {
				if (GetTile(x, y) == null) {
					CreateTile(x, y, tilePrefab);
				}
			}
		}
	}

	private void CreateTile(int x, int y, Tile tilePrefab) {
		// create
		var tileObject = InstantiatePrefab(tilePrefab);
		tileObject.transform.parent = transform;
		tileObject.SetPosition(x, y);

		// register
		Tiles.Add(tileObject);
		AllTiles.Add(tileObject);
	}

	/// <summary>
	/// Gets the tile that is at the given position. Otherwise null.
	/// </summary>
	public Tile GetTile(int x, int y) {
		return Tiles.FirstOrDefault(tile => tile.TileX == x && tile.TileY == y);
	}

	public void RemoveTile(Tile tile) {
		Tiles.Remove(tile);
	}

	public void RestoreTile(Tile tile) {
		Tiles.Add(tile);
	}

	/// <summary>
	/// Removes the given tile from the game.
	/// </summary>
	public void RevertTile(Tile tile) {
		Tiles.Remove(tile);
		AllTiles.Remove(tile);
		Destroy(tile.gameObject);
	}

	/// <summary>
	/// Notifies that something has moved away from the given position,
	/// so that the tile above it can now fall.
	/// </summary>
	public void FreedPosition(int currentPositionX, int currentPositionY, bool wasFreedByFalling) {

		// notify directly above
		Tile directlyAboveTile = GetTile(currentPositionX, currentPositionY + 1);
		if (directlyAboveTile != null) {
			if (directlyAboveTile.loose) {
				directlyAboveTile.Fall(wasFreedByFalling);
			}
		}

		// notify above left
		var aboveLeftTile = GetTile(currentPositionX - 1, currentPositionY + 1);
		if (aboveLeftTile != null) {
			if (aboveLeftTile.loose && aboveLeftTile.rolling) {
				aboveLeftTile.Fall(wasFreedByFalling);
			}
		}

		// notify above right
		var aboveRightTile = GetTile(currentPositionX + 1, currentPositionY + 1);
		if (aboveRightTile != null) {
			if (aboveRightTile.loose && aboveRightTile.rolling) {
				aboveRightTile.Fall(wasFreedByFalling);
			}
		}
	}

	public void NextLevel() {
		
		PersistentPlayerData.Instance.SetLevelDone(currentLevelId);

		Kongregate.Instance.LevelWon(PersistentPlayerData.Instance.LevelDoneAmount);

		SfxManager.Instance.PlayLevelDone();

		// disable updates
		GameManager.Instance.SwitchingLevels = true;
	}

	public void SwitchLevel() {
		var gameSettings = GameSettings.Instance;

		// check if this was the last level
		if (gameSettings.levelIndex >= levels.Count - 1) {
			GameManager.Instance.SetWon("You won! Congratulations!");
			
			// play win music
			MusicManager.Instance.PlayWin();
		}
		else {

			gameSettings.levelIndex++;

			// wait until directly before loading level
			StartCoroutine(NextLevelCoroutine());
		}
	}

	private IEnumerator NextLevelCoroutine() {

		yield return new WaitForSeconds(waitingTimeBetweenLevels);

		GameSettings.Instance.restarted = false;

		Application.LoadLevel(Application.loadedLevel);
	}
}
