/*
 * Shows a clickable text label in brackets, drawn through OnGUI, and reports mouse and click
 * activity to the GUI manager and to listeners. InitializeText must run first: until then
 * RefreshRect does nothing, so ScreenRect and GuiRect keep their default values. Each frame Update
 * tests the mouse against ScreenRect and sets InArea, which reports to the GUI manager. The
 * manager then picks one button and sets its Hovering flag, which plays a sound, raises the hover
 * events and changes the color. Screen-size changes rebuild both rects, and listeners learn of
 * this through EventButtonRectUpdated.
 */
using System;
using UnityEngine;

public class GuiButton : MonoBehaviour
{
	private GuiManager guiManager;
	private VisualSettings visualSettings;
	private SfxManager sfxManager;
	private ScreenManager screenManager;
	
	private string text;
	private Vector2 positionAbsolute;
	private float positionRelativeWidthX;
	private Vector2 positionRelative;
	private Vector2 relativeAnchor;
	private Color color;
	private Font font;
	private float fontSize;
	private bool _hovering = false;
	private bool _marked = false;
	private bool _inArea = false;
	private bool initialized = false;
	private bool _activated = false;
	
	public delegate void ButtonDelegate(GuiButton button);
	public delegate void ButtonRectChangedDelegate(GuiButton button);
	
	public event ButtonDelegate EventButtonClicked;
	public event ButtonDelegate EventButtonHoverStarted;
	public event ButtonDelegate EventButtonHoverEnded;
	public event ButtonRectChangedDelegate EventButtonRectUpdated;
	
	/// <summary>
	/// GuiRect with its y axis flipped to count from the bottom, so that it can be tested directly
	/// against Input.mousePosition.
	/// </summary>
	public Rect ScreenRect { get; private set; }
	
	public Rect GuiRect { get; private set; }
	
	public bool Draw { get; set; }
	
	void Awake()
	{
		guiManager = SingletonMonoBehaviour<GuiManager>.Instance;
		visualSettings = SingletonMonoBehaviour<VisualSettings>.Instance;
		sfxManager = SingletonMonoBehaviour<SfxManager>.Instance;
		screenManager = SingletonMonoBehaviour<ScreenManager>.Instance;
		font = visualSettings.FontDefault;
		
		_activated = true;
		Draw = true;
	}
	
	void OnEnable()
	{
		// Rebuilds the rect in case the screen changed size while this button was disabled.
		RefreshRect();
		screenManager.EventScreenSizeChanged += OnScreenSizeChanged;
	}
	
	void OnDisable()
	{
		screenManager.EventScreenSizeChanged -= OnScreenSizeChanged;
		// Clearing InArea tells the manager to drop this button from its list of buttons under the
		// mouse, so a disabled button does not stay hovered.
		InArea = false;
	}
	
	void OnDestroy()
	{
	}
	
	public void InitializeText(string text, float positionRelativeWidthX, Vector2 positionRelative, Vector2 relativeAnchor, float fontSize, ButtonDelegate clickedEvent = null)
	{
		initialized = true;
		// The brackets become part of the string that is both measured and drawn.
		this.text = "[" + text + "]";
		this.positionRelativeWidthX = positionRelativeWidthX;
		this.positionRelative = positionRelative;
		this.relativeAnchor = relativeAnchor;
		this.fontSize = fontSize;
		if (clickedEvent != null)
			EventButtonClicked += clickedEvent;
		
		UpdateColor();
		RefreshRect();
	}
	
	void Update()
	{
		if (!Activated || !Draw)
			return;
		
		var position = Input.mousePosition;
		InArea = ScreenRect.Contains(position);
		if (InArea && Input.GetMouseButtonDown(0))
		{
			Clicked();
		}
	}
	
	void OnGUI()
	{
		if (!Draw)
			return;
		
		UnityHelper.SetFont(font, fontSize);
		// The position is an offset plus a fraction of the screen width on x plus PositionRelative
		// times the screen height on both axes. For example, at 1920x1080 with a zero offset, 0.5
		// and (0, 0.1), the text goes to (960, 108).
		UnityHelper.ShowText(text, PositionAbsolute + new Vector2(PositionRelativeWidthX*Screen.width,0) + PositionRelative*Screen.height, relativeAnchor, color);
	}
	
	private void Clicked()
	{
		if (!Activated)
			return;
		
		sfxManager.PlayButtonClicked();
		if (EventButtonClicked != null)
			EventButtonClicked(this);
	}
	
	public bool InArea
	{
		get { return _inArea; }
		set
		{
			if (_inArea == value)
				return;
			
			_inArea = value;
			// The button only reports whether the mouse is over it; the manager decides which
			// button counts as hovered.
			guiManager.MouseOverButtonAreaChange(this, _inArea);
		}
	}
	
	public bool Hovering
	{
		get { return _hovering; }
		set
		{
			if (_hovering == value)
				return;
			
			_hovering = value;
			
			UpdateColor();
			if (_hovering)
			{
				sfxManager.PlayButtonHovered();
				if (EventButtonHoverStarted != null)
					EventButtonHoverStarted(this);
			}
			else
			{
				if (EventButtonHoverEnded != null)
					EventButtonHoverEnded(this);
			}
		}
	}
	
	private void OnScreenSizeChanged()
	{
		RefreshRect();
	}
	
	public Vector2 PositionAbsolute
	{
		get { return positionAbsolute; }
		set
		{
			if (positionAbsolute == value)
				return;
			
			positionAbsolute = value;
			RefreshRect();
		}
	}
	
	public float PositionRelativeWidthX
	{
		get { return positionRelativeWidthX; }
		set
		{
			if (positionRelativeWidthX == value)
				return;
			
			positionRelativeWidthX = value;
			RefreshRect();
		}
	}
	
	public Vector2 PositionRelative
	{
		get { return positionRelative; }
		set
		{
			if (positionRelative == value)
				return;
			
			positionRelative = value;
			RefreshRect();
		}
	}
	
	public bool Marked
	{
		get { return _marked; }
		set
		{
			if (_marked == value)
				return;
			
			_marked = value;
			UpdateColor();
		}
	}
	
	public bool Activated
	{
		get { return _activated; }
		set
		{
			if (_activated == value)
				return;
			
			_activated = value;
			UpdateColor();
			// A deactivated button leaves the manager's list, so it loses its hover state.
			if (!_activated)
				InArea = false;
		}
	}
	
	private void RefreshRect()
	{
		if (!initialized)
			return;
		
		Rect tmpRect = UnityHelper.GetTextRect(font, fontSize, text, PositionAbsolute + new Vector2(PositionRelativeWidthX*Screen.width,0) + PositionRelative*Screen.height, relativeAnchor);
		// Skipping an unchanged rect stops EventButtonRectUpdated from firing on every resize or
		// position set that leaves the text's rect as it was.
		if (tmpRect == GuiRect)
			return;
		
		GuiRect = tmpRect;
		
		Rect screenRectTmp = GuiRect;
		// Flips to a bottom origin: with a height of 1080, y = 100 and a rect height of 40, the
		// screen y is 1080 - 100 - 40 = 940.
		screenRectTmp.y = Screen.height - screenRectTmp.y - screenRectTmp.height;
		ScreenRect = screenRectTmp;
		
		if (EventButtonRectUpdated != null)
			EventButtonRectUpdated(this);
	}
	
	private void UpdateColor()
	{
		// Priority order is deactivated, then hovered, then marked, then normal.
		if (!Activated)
			color = visualSettings.ButtonColorDeactivated;
		else if (Hovering)
			color = visualSettings.ButtonColorHovered;
		else
			color = Marked ? visualSettings.ButtonColorMarked : visualSettings.ButtonColorNormal;
	}
}
