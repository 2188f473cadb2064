using UnityEngine;

/// <summary>
/// Eating asks TileManager for a new player tile and plays a sound; RevertEaten undoes that tile.
/// </summary>
public class FoodTile : MonoBehaviourBase
{
    public void Eaten()
    {
        TileManager.Instance.NewPlayerTile();
        SfxManager.Instance.PlayEatFood();
    }

    public void RevertEaten()
    {
        TileManager.Instance.RevertNewPlayerTile();
    }
}
