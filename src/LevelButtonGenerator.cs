/*
 * Builds the level menu at startup. It instantiates one Button per data entry, fills in its
 * sprite, level id, index and title, and lays the buttons out in a grid centred on this object.
 */
using UnityEngine;
using System;

public class LevelButtonGenerator : MonoBehaviourBase
{
    [Serializable]
    public class Data
    {
        [Multiline]
        public string title;

        public Sprite sprite;

        public string levelId;
    }

    public Data[] buttonDataList;

    public Button buttonPrefab;

    public Vector2 buttonOffset;

    public int buttonsPerLine;

    void Awake()
    {
        int lines = Mathf.CeilToInt((float)buttonDataList.Length / buttonsPerLine);
        // buttonsPerLine must be positive. With 5 buttons, 3 per line and offset (2, -1.5), lines
        // is 2 and start is (-2, 0.75); button 4 then has indexInLine 1 and lineIndex 1 and lands
        // at (0, -0.75).
        var start = new Vector2(-buttonOffset.x * (buttonsPerLine - 1) / 2.0f, -buttonOffset.y * (lines - 1) / 2.0f);

        for (int i = 0; i < buttonDataList.Length; i++)
        {
            var data = buttonDataList[i];
            int indexInLine = i % buttonsPerLine;
            int lineIndex = i / buttonsPerLine;

            var newButton = InstantiatePrefab(buttonPrefab);
            newButton.GetComponent<SpriteRenderer>().sprite = data.sprite;
            newButton.levelId = data.levelId;
            // level must be set before SetTitle, which builds the "Level N" text from it.
            newButton.level = i;
            newButton.SetTitle(data.title);

            newButton.transform.parent = transform;
            newButton.transform.localPosition = start + new Vector2(buttonOffset.x * indexInLine, buttonOffset.y * lineIndex);
            newButton.transform.localScale = Vector3.one;
        }
    }
}
