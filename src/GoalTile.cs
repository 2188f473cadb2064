using UnityEngine;

/// <summary>
/// Eating the goal tile tells TileManager to move to the next level.
/// </summary>
public class GoalTile : MonoBehaviourBase
{
    public void Eaten()
    {
        TileManager.Instance.NextLevel();
    }
}
