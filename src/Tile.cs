using UnityEngine;
using System.Collections.Generic;

public class Tile : MonoBehaviourBase {

	public bool solid;
	public bool loose;
	public bool rolling;
	public bool damaging;

	public int LastRollDirection { get; private set; }

	public int TileX { get; private set; }
	public int TileY { get; private set; }

	private GameManager gameManager;
	private TileManager tileManager;

	private Dictionary<int, TileReversionData> tileReversionDataList = new Dictionary<int, TileReversionData>();

	private void Awake() {
		gameManager = GameManager.Instance;
		tileManager = TileManager.Instance;
		transform.localScale = new Vector3(tileManager.tileSize, tileManager.tileSize, 1);
	}

	public void Tick() {
		if (!gameManager.GameRunning) {
			return;
		}

		// natural looseness
		if (loose && HasFreeTileForFallingOrRolling) {
			FallNow();
		}
	}

	private void FallNow() {
		// remember current position so it can be reported as freed
		int currentPositionX = TileX;
		int currentPositionY = TileY;

		// handle immediate fall
		if (tileManager.GetTile(TileX, TileY - 1) == null) {
			Move(0, -1);
			LastRollDirection = 0;
		}
		// or fall to side where the tile has rolled before
		else if (rolling && LastRollDirection != 0 && tileManager.GetTile(TileX + LastRollDirection, TileY - 1) == null) {
			Move(LastRollDirection, -1);
		}
		// or fall to any side
		else if (rolling && tileManager.GetTile(TileX + 1, TileY - 1) == null) {
			Move(1, -1);
			LastRollDirection = 1;
		}
		else if (rolling && tileManager.GetTile(TileX - 1, TileY - 1) == null) {
			Move(-1, -1);
			LastRollDirection = -1;
		}
		// or roll to side where the tile has rolled before
		else if (rolling && tileManager.GetTile(TileX + LastRollDirection, TileY) == null) {
			Move(LastRollDirection, 0);
		}
		// or roll to any side
		else if (rolling && LastRollDirection == 0 && tileManager.GetTile(TileX + 1, TileY) == null) {
			Move(1, 0);
			LastRollDirection = 1;
		}
		else if (rolling && LastRollDirection == 0 && tileManager.GetTile(TileX - 1, TileY) == null) {
			Move(-1, 0);
			LastRollDirection = -1;
		}
		else {
			return;
		}

		// play sound
		if (damaging) {
			SfxManager.Instance.PlayLavaFall();
		}
		else {
			SfxManager.Instance.PlayStoneFall();
		}

		// report previous position as freed
		tileManager.FreedPosition(currentPositionX, currentPositionY, true);

		// start falling countdown if possible
		if (HasFreeTileForFallingOrRolling) {
			Fall(false);
		}
	}

	public bool HasFreeTileForFallingOrRolling {
		get {
			return 
				// able to fall down
				tileManager.GetTile(TileX, TileY - 1) == null ||
				(rolling &&
					// able to roll down one of the sides
					(tileManager.GetTile(TileX - 1, TileY - 1) == null ||
					tileManager.GetTile(TileX + 1, TileY - 1) == null ||
					// able to roll to any side if no roll side is known yet
					(LastRollDirection == 0 && tileManager.GetTile(TileX + 1, TileY) == null) ||
					(LastRollDirection == 0 && tileManager.GetTile(TileX - 1, TileY) == null) ||
					// able to roll to last known side and position after that is free
					(LastRollDirection != 0 && tileManager.GetTile(TileX + LastRollDirection, TileY) == null)
				)
			);
		}
	}

	public void SetPosition(int tileX, int tileY) {
		TileX = tileX;
		TileY = tileY;
		RefreshPosition();
	}

	/// <summary>
	/// Moves this tile to the given position, storing the reversion data of the old position.
	/// </summary>
	public void TeleportToPosition(int tileX, int tileY) {
		AddReversionData();
		SetPosition(tileX, tileY);
	}

	public void Move(int x, int y) {
		AddReversionData();
		TileX += x;
		TileY += y;
		RefreshPosition();
	}

	private void RefreshPosition() {
		transform.localPosition = new Vector3(TileX * tileManager.tileSize, TileY * tileManager.tileSize);
	}

	public void Eaten() {
		AddReversionData();
		tileManager.RemoveTile(this);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Must be called before making any changes to the state of this tile.
	/// </summary>
	private void AddReversionData() {

		// do nothing if game rewound already
		if (tileManager.IsRewinding) {
			return;
		}
		
		// ignore repeated calls
		if (tileReversionDataList.ContainsKey(tileManager.TickFrame)) {
			return;
		}

		tileReversionDataList[tileManager.TickFrame] = new TileReversionData(this);
	}

	public void Fall(bool wasFreedByFalling) {
	}

	public bool HasTileBelow(int x = 0, int y = 0) {
		return GetTileBelow(x, y) != null;
	}

	public bool HasNonPlayerTileBelow(int x = 0, int y = 0) {
		var tile = GetTileBelow(x, y);
		return tile != null && !tile.IsPlayerTile;
	}

	public Tile GetTileBelow(int x = 0, int y = 0) {
		return tileManager.GetTile(TileX + x, TileY + y - 1);
	}

	private static readonly Vector2[] DIRECTIONS_TOUCHING = {
		new Vector2(-1, 0), new Vector2(1, 0),
		new Vector2(0, -1), new Vector2(0, 1),
	};

	public IEnumerable<Tile> TouchedTiles {
		get {
			foreach (var direction in DIRECTIONS_TOUCHING) {
				var tileInDirection = tileManager.GetTile((int)(TileX + direction.x), (int)(TileY + direction.y));
				if (tileInDirection != null) {
					yield return tileInDirection;
				}
			}
		}
	}

	private static readonly Vector2[] DIRECTIONS_TOUCHING_HORIZONTAL = {
		new Vector2(-1, 0), new Vector2(1, 0),
	};

	public IEnumerable<Tile> TouchedTilesHorizontal {
		get {
			foreach (var direction in DIRECTIONS_TOUCHING_HORIZONTAL) {
				var tileInDirection = tileManager.GetTile((int) (TileX + direction.x), (int) (TileY + direction.y));
				if (tileInDirection != null) {
					yield return tileInDirection;
				}
			}
		}
	}

	public bool IsPlayerTile => GetComponent<PlayerTile>() != null;

	public bool Revert() {
		// do nothing (yet) if nothing to revert
		if (!tileReversionDataList.ContainsKey(tileManager.TickFrame)) {
			return false;
		}
		var reversionData = tileReversionDataList[tileManager.TickFrame];
		tileReversionDataList.Remove(tileManager.TickFrame);

		// reactivate tile if not already active
		if (!gameObject.activeSelf) {
			// revert food to be "uneaten"
			if (GetComponent<FoodTile>() != null) {
				GetComponent<FoodTile>().RevertEaten();
			}
			// add back to tile manager
			tileManager.RestoreTile(this);
			gameObject.SetActive(true);
		}

		// set to state stored previously
		SetPosition(reversionData.TileX, reversionData.TileY);
		LastRollDirection = reversionData.LastRollDirection;
		return true;
	}
}
