/// <summary>
/// Holds all the data to revert one tile back to a previous state.
/// </summary>
public struct TileReversionData {

	public TileReversionData(Tile tile) {
		this.TileX = tile.TileX;
		this.TileY = tile.TileY;
		this.LastRollDirection = tile.LastRollDirection;
	}

	public int TileX { get; private set; }

	public int TileY { get; private set; }

	public int LastRollDirection { get; private set; }

	public bool ValuesEqual(Tile tile) {
		return (
			TileX == tile.TileX &&
			TileY == tile.TileY &&
			LastRollDirection == tile.LastRollDirection
		);
	}
}
