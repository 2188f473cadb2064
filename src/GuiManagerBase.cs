/*
 * Serves as a generic singleton base for GUI managers. Each frame it advances its list of
 * vanishing texts and draws them, unless Stopped is set. It also settles which button is hovered:
 * buttons report entering or leaving their area through MouseOverButtonAreaChange. From the
 * buttons currently under the mouse, the manager picks one and sets its Hovering flag through
 * CurrentlyHoveredButton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuiManagerBase<T> : SingletonMonoBehaviour<T> where T : GuiManagerBase<T>
{
	protected VisualSettings visualSettings;
	protected Camera mainCamera;
	
	protected List<GuiVanishingText> texts;
	
	public Font Font { get { return visualSettings.FontDefault; } }
	public bool Stopped { get; set; }
	
	private List<GuiButton> mouseOverButtons;
	private GuiButton _currentlyHoveredButton;
	
	protected virtual void Awake()
	{
		visualSettings = SingletonMonoBehaviour<VisualSettings>.Instance;
		mainCamera = Camera.main;
		texts = new List<GuiVanishingText>();
		mouseOverButtons = new List<GuiButton>();
	}
	
	protected virtual void Update()
	{
		// Overlapping buttons are checked again every frame, even when Stopped is set, because the
		// closest one changes as the mouse moves.
		if (mouseOverButtons.Count > 1)
		{
			UpdateHoveredMouseButtonAmongstMultiple();
		}
		
		if (Stopped)
			return;
		
		foreach (GuiVanishingText text in texts)
			text.Update();
		
		// Finished texts are removed after the loop, because removing items from the list inside
		// the foreach would throw.
		texts.RemoveAll(text => text.Vanished);
	}
	
	protected virtual void OnGUI()
	{
		if (Stopped)
			return;
		
		foreach (GuiVanishingText text in texts)
			text.Draw();
	}
	
	public Vector2 GetScreenPosition(Vector2 worldPosition)
	{
		var position = mainCamera.WorldToScreenPoint(worldPosition);
		// Turns the camera's bottom-origin screen y into the top-origin y that OnGUI drawing uses.
		position.y = Screen.height - position.y;
		return position;
	}
	
	public void Clear()
	{
		texts.Clear();
	}
	
	public void MouseOverButtonAreaChange(GuiButton guiButton, bool inArea)
	{
		if (inArea)
			mouseOverButtons.Add(guiButton);
		else
			mouseOverButtons.Remove(guiButton);
		
		if (mouseOverButtons.Count == 0)
			CurrentlyHoveredButton = null;
		else if (mouseOverButtons.Count == 1)
			CurrentlyHoveredButton = mouseOverButtons[0];
		else
			UpdateHoveredMouseButtonAmongstMultiple();
	}
	
	private void UpdateHoveredMouseButtonAmongstMultiple()
	{
		var mousePosition = (Vector2)Input.mousePosition;
		// The button whose rect center lies nearest the mouse wins. With centers at 10 and 30
		// pixels from the mouse, the first one is hovered.
		CurrentlyHoveredButton = mouseOverButtons.OrderBy(button => Vector2.Distance(button.ScreenRect.center, mousePosition)).FirstOrDefault();
	}
	
	private GuiButton CurrentlyHoveredButton
	{
		get { return _currentlyHoveredButton; }
		set
		{
			// The previous button is cleared before the new one is set, so this manager leaves at
			// most one button with Hovering set.
			if (_currentlyHoveredButton == value)
				return;
			
			if (_currentlyHoveredButton != null)
				_currentlyHoveredButton.Hovering = false;
			
			_currentlyHoveredButton = value;
			
			if (_currentlyHoveredButton != null)
				_currentlyHoveredButton.Hovering = true;
		}
	}
}
