/*
 * Holds inspector-set fonts, a title upper-case flag and four button state colors, exposed
 * read-only so UI code can share one look. T is constrained to a subclass of this type, so each
 * concrete settings class passes itself as T to the singleton base.
 */
using UnityEngine;

/// <summary>
/// Contains visual data
/// </summary>
public class VisualSettingsBase<T> : SingletonMonoBehaviour<T> where T : VisualSettingsBase<T> 
{
    [SerializeField]
    Font fontTitle;
    [SerializeField]
    Font fontDefault;
    [SerializeField]
    bool fontTitleAllUpperCase;

    /// <summary>
    /// These defaults hold until set in the inspector: white when normal, blue when hovered, mid
    /// grey when deactivated and yellow when marked.
    /// </summary>
    [SerializeField]
    Color buttonColorNormal = Color.white;
    [SerializeField]
    Color buttonColorHovered = new Color(0.2f, 0.2f, 1f);
    [SerializeField]
    Color buttonColorDeactivated = new Color(0.4f, 0.4f, 0.4f);
    [SerializeField]
    Color buttonColorMarked = Color.yellow;
    #region Accessors

    public Font FontTitle
    {
        get
        {
            return fontTitle;
        }
    }

    public Font FontDefault
    {
        get
        {
            return fontDefault;
        }
    }

    public bool FontTitleAllUpperCase
    {
        get
        {
            return fontTitleAllUpperCase;
        }
    }

    public Color ButtonColorNormal
    {
        get
        {
            return buttonColorNormal;
        }
    }

    public Color ButtonColorHovered
    {
        get
        {
            return buttonColorHovered;
        }
    }

    public Color ButtonColorDeactivated
    {
        get
        {
            return buttonColorDeactivated;
        }
    }

    public Color ButtonColorMarked
    {
        get
        {
            return buttonColorMarked;
        }
    }
    #endregion
}
