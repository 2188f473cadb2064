/*
 * Helpers around the engine: IMGUI text placed at a point by a relative anchor (0,0 is the text's
 * upper left corner, 1,1 its lower right), the frame time unaffected by the time scale, and bools
 * kept in PlayerPrefs as 0 or 1.
 */
using UnityEngine;

public static class UnityHelper
{
    public static float RealDeltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }

    public static void SetFont(Font font, float fontSize)
    {
        GUI.skin.label.font = font;
        GUI.skin.label.fontSize = Mathf.RoundToInt(fontSize);
    }

    public static Rect GetTextRect(Font font, float fontSize, string text, Vector2 position, Vector2 relativeAnchor)
    {
        SetFont(font, fontSize);
        return AnchoredRect(GUI.skin.label, text, position, relativeAnchor);
    }

    private static Rect AnchoredRect(GUIStyle style, string text, Vector2 position, Vector2 relativeAnchor)
    {
        var size = style.CalcSize(new GUIContent(text));
        return new Rect(position.x - size.x * relativeAnchor.x, position.y - size.y * relativeAnchor.y, size.x, size.y);
    }

    public static void ShowText(string text, Vector2 position, Vector2 relativeAnchor, Color color, TextAlignment alignment = TextAlignment.Left, bool wordWrap = false, bool richText = true)
    {
        var style = GUI.skin.label;
        style.alignment = alignment == TextAlignment.Left ? TextAnchor.UpperLeft : alignment == TextAlignment.Center ? TextAnchor.UpperCenter : TextAnchor.UpperRight;
        style.wordWrap = wordWrap;
        style.richText = richText;
        GUI.color = color;
        GUI.Label(AnchoredRect(style, text, position, relativeAnchor), text, style);
    }

    /// <summary>
    /// Draws the text in the outline colour around the position, outlineStrength pixels off in
    /// each direction, then the text itself on top.
    /// </summary>
    public static void ShowTextOutlined(string text, Vector2 position, Vector2 relativeAnchor, Color color, int outlineStrength, Color outlineColor, TextAlignment alignment = TextAlignment.Left, bool wordWrap = false, bool richText = true)
    {
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x != 0 || y != 0)
                {
                    ShowText(text, position + new Vector2(x, y) * outlineStrength, relativeAnchor, outlineColor, alignment, wordWrap, richText);
                }
            }
        }
        ShowText(text, position, relativeAnchor, color, alignment, wordWrap, richText);
    }

    public static bool PlayerPrefsGetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void PlayerPrefsSetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
