/*
 * Level button in the menu. Each frame it tests the mouse against its 2D collider, swaps sprite
 * material, text colour and glows on hover, and on click stores its level in GameSettings and
 * loads the next scene. Finished levels, looked up by levelId, use the done material and text
 * colour when not hovered.
 */
using UnityEngine;

public class Button : MonoBehaviourBase
{
    public Material hoveredMaterial;
    public Material notHoveredMaterialDefault;
    public Material notHoveredMaterialDone;

    public Color notHoveredTextColorDefault;
    public Color notHoveredTextColorDone;

    public GameObject[] glows;

    public int level;

    public TextMesh[] textTitle;
    public TextMesh[] textLevel;

    public string levelId;

    private SpriteRenderer spriteRenderer;
    private bool _hover;

    private Color textDefaultColor;
    private Material notHoveredMaterial;

    private bool levelDone;
    private Color notHoveredTextColor;

    private TextMesh[] textMeshes;
    void Awake()
    {

        textMeshes = GetComponentsInChildren<TextMesh>();
    }

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        _hover = false;
        // The first text mesh's starting colour becomes the hover colour for every text mesh.
        textDefaultColor = textMeshes[0].renderer.material.color;

        // levelId must be set before Start runs; LevelButtonGenerator assigns it right after
        // instantiation.
        levelDone = PersistentPlayerData.Instance.IsLevelDone(levelId);

        notHoveredMaterial = levelDone ? notHoveredMaterialDone : notHoveredMaterialDefault;
        notHoveredTextColor = levelDone ? notHoveredTextColorDone : notHoveredTextColorDefault;

        Refresh();
    }

    public void SetTitle(string title)
    {
        foreach (var textMesh in textTitle)
        {
            textMesh.text = title;
        }

        foreach (var textMesh in textLevel)
        {
            textMesh.text = "Level " + (level + 1);
        }
    }

    void Update()
    {
        // The mouse point is converted to world space through Camera.main, so the scene needs a
        // camera tagged MainCamera.
        Hover = collider2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (Hover && Input.GetMouseButtonDown(0))
        {
            SfxManager.Instance.PlayButtonClicked();
            PersistentSingletonMonoBehaviour<GameSettings>.Instance.levelIndex = level;
            // Clearing restarted marks a fresh start from the menu, so TitleDisplay shows the
            // level title.
            PersistentSingletonMonoBehaviour<GameSettings>.Instance.restarted = false;
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    public bool Hover
    {
        get
        {
            return _hover;
        }
        set
        {
            // Only real changes pass, so the hover sound plays once on entry instead of every
            // frame.
            if (_hover == value)
                return;

            _hover = value;

            if (_hover)
            {
                SfxManager.Instance.PlayButtonHovered();
            }

            Refresh();
        }
    }

    private void Refresh()
    {
        spriteRenderer.sharedMaterial = _hover ? hoveredMaterial : notHoveredMaterial;

        foreach(var textMesh in textMeshes)
        {
            textMesh.renderer.material.color = _hover ? textDefaultColor : notHoveredTextColor;
        }

        foreach(var glow in glows) {
            // Glows always show for unfinished levels, and for finished ones only while hovered.
            glow.SetActive(_hover || !levelDone);
        }
    }
}
