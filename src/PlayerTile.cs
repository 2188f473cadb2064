using UnityEngine;

/// <summary>
/// Tile for the player. Can be moved around but also be destroyed and shifted while doing so.
/// </summary>
public class PlayerTile : MonoBehaviourBase {

	public Gradient gradient;

	public PlayerTile NextPlayerTile { get; set; }

	public PlayerTile PreviousPlayerTile { get; set; }

	public Tile Tile { get; private set; }

	private void Awake() {
		Tile = GetComponent<Tile>();
	}

	public void SetPercent(float percent) {
		GetComponentInChildren<Renderer>().material.color = gradient.Evaluate(percent);
	}
}
