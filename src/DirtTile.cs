/*
 * Plays the dirt-eating sound whenever a dirt tile is eaten.
 */
using UnityEngine;

public class DirtTile : MonoBehaviourBase
{
    public void Eaten()
    {
        SfxManager.Instance.PlayEatDirt();
    }
}
