using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Player character.
/// </summary>
public class Player : MonoBehaviourBase {

	public GameObject stuckText;

	private TileManager tileManager;
	private SfxManager sfxManager;

	private Countdown moveCountdown;
	private Countdown fallCountdown;

	private GameManager gameManager;

	private bool eating = false;

	public PlayerTile PlayerFrontTile { get; set; }

	public PlayerTile PlayerEndTile { get; set; }

	private void Awake() {
		tileManager = TileManager.Instance;
		gameManager = GameManager.Instance;
		sfxManager = SfxManager.Instance;
		moveCountdown = new Countdown(tileManager.tickDelay);
		fallCountdown = new Countdown(tileManager.tickDelay);
	}

	private void Update() {
		// check if the game started yet, don't do anything else if it hasn't
		if (tileManager.TickFrame < 0) {
			return;
		}

		// shut down current action if rewinding
		if (tileManager.IsRewinding) {
			moveCountdown.Reset();
			fallCountdown.Reset();
			sfxManager.PlayFalling = false;
			stuckText.SetActive(false);
			return;
		}

		// check if head has been eaten, don't do anything else if it has been
		if (PlayerFrontTile == null) {
			return;
		}

		// count down before switching to next level to give some time to get to the food
		if (gameManager.SwitchingLevels && moveCountdown.Update()) {
			sfxManager.PlayStep();
			if (PlayerFrontTile == PlayerEndTile) {
				tileManager.RemoveTile(PlayerFrontTile.Tile);
				Destroy(PlayerFrontTile.gameObject);
				PlayerFrontTile = null;
				PlayerEndTile = null;
				tileManager.SwitchLevel();
			}
			else {
				Shift();
			}
		}

		// check if game is over, only has been if game is running
		if (!gameManager.GameRunning) {
			sfxManager.PlayFalling = false;
			return;
		}

		// handle movement
		if (moveCountdown.TimeLeft > 0) {
			moveCountdown.Update();
		}
		if (moveCountdown.ReachedZero) {

			const int playerIndex = 1;
			var gamepadInput = ChooseGamepadInput.Instance.GamepadInput;

			// check if eating is possible for this move
			eating = true;

			// get desired direction for movement
			float directionX = gamepadInput.GetAxis(playerIndex, GamepadInput.Axis.PrimaryX);
			float directionY = gamepadInput.GetAxis(playerIndex, GamepadInput.Axis.PrimaryY);

			// player must not be able to move upwards and must move to the side if being in the air
			if (directionY != 0) {
				if (!HasTileBelow || !HasNonPlayerTileBelowAnyPartButLast) {
					directionY = 0;
				}
			}

			if (directionX != 0 || directionY != 0) {
			
				// decide for one move direction
				if (Mathf.Abs(directionX) > Mathf.Abs(directionY)) {
					directionX = Mathf.Sign(directionX);
					directionY = 0;
				}
				else {
					directionX = 0;
					directionY = Mathf.Sign(directionY);
				}

				// perform move
				bool hasEaten;
				if (Move((int)directionX, (int)directionY, out hasEaten)) {

					if (!hasEaten) {
						sfxManager.PlayStep();
					}
					moveCountdown.Reset();

					// take initiative for next fall
					if (fallCountdown.ReachedZero) {
						fallCountdown.Reset();
					}
				}
			}
		}

		// don't do anything else if the level is completed (to avoid bugs with the players falling through the goal tile)
		if (gameManager.SwitchingLevels) {
			return;
		}

		// handle falling
		if (fallCountdown.TimeLeft > 0) {
			fallCountdown.Update();
			if (fallCountdown.ReachedZero) {

				if (!HasNonPlayerTileBelowAnyPart) {
					// fall somehow
					FallImmediately();
					fallCountdown.Reset();
					sfxManager.PlayFalling = true;
				}
				else if (!HasTileBelow) {
					// fall normally
					bool hasEaten;
					Move(0, -1, out hasEaten);
					fallCountdown.Reset();
					sfxManager.PlayFalling = true;
				}
				else {
					sfxManager.PlayFalling = false;
				}
			}
		}
		else if (!HasTileBelow || !HasNonPlayerTileBelowAnyPart) {
			// start falling countdown
			fallCountdown.Reset();
		}
		
		// don't do anything else if the level is completed
		if (gameManager.SwitchingLevels) {
			return;
		}

		// lose if touched lava
		foreach (var playerTile in PlayerTiles) {
			foreach (var touchedTile in playerTile.Tile.TouchedTiles) {
				if (touchedTile.damaging) {
					sfxManager.PlayDie();
					gameManager.SetGameOver("You touched lava. Ouch!");
					return;
				}
			}
		}

		// show text if player is stuck
		if (
			// player is surrounded by tiles
			PlayerFrontTile.Tile.TouchedTiles.Count(tile => tile.solid) == 4 ||
			// player is on tile, sideways above tile, not able to move anywhere
			(PlayerFrontTile.Tile.HasTileBelow() && !HasNonPlayerTileBelowAnyPartButLast && PlayerFrontTile.Tile.TouchedTilesHorizontal.Count(tile => tile.solid) == 2)
		) {
			stuckText.SetActive(true);
		}
		else {
			stuckText.SetActive(false);
		}
	}

	/// <summary>
	/// Moves all the player tiles down, or more down, if possible.
	/// </summary>
	private void FallImmediately() {
		// move tiles
		foreach (var playerTile in PlayerTiles) {
			playerTile.Tile.Move(0, -1);
		}
		// notify tile manager
		foreach (var playerTile in PlayerTiles) {
			tileManager.FreedPosition(playerTile.Tile.TileX, playerTile.Tile.TileY + 1, true);
		}
	}

	protected bool HasTileBelow => PlayerFrontTile.Tile.HasTileBelow();

	private bool WillHaveTileBelow(int x, int y) {
		return PlayerFrontTile.Tile.HasTileBelow(x, y);
	}

	/// <summary>
	/// Checks if any of the player tiles is standing on a non-player tile.
	/// </summary>
	private bool HasNonPlayerTileBelowAnyPart => PlayerTiles.Any(playerTile => playerTile.Tile.HasNonPlayerTileBelow());

	/// <summary>
	/// Checks if any of the player tiles but the last one is standing on a non-player tile.
	/// </summary>
	private bool HasNonPlayerTileBelowAnyPartButLast {
		get {
			return PlayerTilesExceptLast.Any(playerTile => playerTile.Tile.HasNonPlayerTileBelow());
		}
	}

	/// <summary>
	/// Moves everything to the given direction.
	/// </summary>
	private bool Move(int directionX, int directionY, out bool hasEaten) {

		hasEaten = false;

		// check if move is possible
		int frontPositionX = PlayerFrontTile.Tile.TileX + directionX;
		int frontPositionY = PlayerFrontTile.Tile.TileY + directionY;
		Tile frontTile = tileManager.GetTile(frontPositionX, frontPositionY);
		if (frontTile != null) {
			if (frontTile.solid || !eating) {
				return false;
			}
		}

		// move tiles
		int currentPositionX = frontPositionX;
		int currentPositionY = frontPositionY;
		foreach (var currentPlayerTile in PlayerTiles) {
			int oldPositionX = currentPlayerTile.Tile.TileX;
			int oldPositionY = currentPlayerTile.Tile.TileY;
			currentPlayerTile.Tile.TeleportToPosition(currentPositionX, currentPositionY);
			// free position if no player tile follows
			if (currentPlayerTile.NextPlayerTile == null) {
				tileManager.FreedPosition(oldPositionX, oldPositionY, true);
			}

			currentPositionX = oldPositionX;
			currentPositionY = oldPositionY;
		}

		// notify front tile
		if (frontTile != null) {
			hasEaten = true;
			frontTile.SendMessage("Eaten", SendMessageOptions.DontRequireReceiver);
		}

		return true;
	}

	/// <summary>
	/// Removes the first tile, and moves all other tiles to their new positions.
	/// </summary>
	public void Shift() {
		
		// store removed position
		int currentPositionX = PlayerFrontTile.Tile.TileX;
		int currentPositionY = PlayerFrontTile.Tile.TileY;

		// remove first
		tileManager.RemoveTile(PlayerFrontTile.Tile);
		Destroy(PlayerFrontTile.gameObject);
		PlayerFrontTile = PlayerFrontTile.NextPlayerTile;
		PlayerFrontTile.PreviousPlayerTile = null;
		
		// move others
		foreach (var currentPlayerTile in PlayerTiles) {
			int oldPositionX = currentPlayerTile.Tile.TileX;
			int oldPositionY = currentPlayerTile.Tile.TileY;
			currentPlayerTile.Tile.TeleportToPosition(currentPositionX, currentPositionY);
			// free position if no player tile follows
			if (currentPlayerTile.NextPlayerTile == null) {
				tileManager.FreedPosition(oldPositionX, oldPositionY, true);
			}

			currentPositionX = oldPositionX;
			currentPositionY = oldPositionY;
		}
	}

	public IEnumerable<PlayerTile> PlayerTiles {
		get {
			var currentPlayerTile = PlayerFrontTile;
			while (currentPlayerTile != null) {
				yield return currentPlayerTile;
				currentPlayerTile = currentPlayerTile.NextPlayerTile;
			}
		}
	}

	private IEnumerable<PlayerTile> PlayerTilesExceptLast {
		get {
			var currentPlayerTile = PlayerFrontTile;
			while (currentPlayerTile != null && currentPlayerTile != PlayerEndTile) {
				yield return currentPlayerTile;
				currentPlayerTile = currentPlayerTile.NextPlayerTile;
			}
		}
	}
}
