/*
 * Holds a piece of screen text that stays fully visible for a while, then fades out and flags
 * itself Vanished. The owner calls Update and Draw each frame and removes the text once Vanished
 * is true. The second constructor adds an outline that fades together with the text.
 */
using UnityEngine;

public class GuiVanishingText
{
	private string text;
	private Vector2 position;
	private Vector2 relativeAnchor;
	private Color color;
	private Font font;
	private float fontSize;
	private TextAlignment alignment;
	
	private float timeLeft;
	private float vanishStartTime;
	private float startAlpha;
	
	private bool outline;
	private int outlineStrength;
	private Color outlineColor;
	
	public GuiVanishingText(string text, Vector2 position, Vector2 relativeAnchor, Color color, Font font, float fontSize, float timeTillVanish, float vanishTime, TextAlignment alignment = TextAlignment.Left)
	{
		this.text = text;
		this.position = position;
		this.relativeAnchor = relativeAnchor;
		this.color = color;
		this.font = font;
		this.fontSize = fontSize;
		this.startAlpha = color.a;
		this.alignment = alignment;
		
		// timeLeft counts the whole lifetime, and the fade covers the last vanishTime seconds of
		// it. With 2 and 1, timeLeft starts at 3 and fading begins below 1.
		timeLeft = timeTillVanish + vanishTime;
		vanishStartTime = vanishTime;
		Vanished = false;
	}
	
	public GuiVanishingText(string text, Vector2 position, Vector2 relativeAnchor, Color color, int outlineStrength, Color outlineColor, Font font, float fontSize, float timeTillVanish, float vanishTime, TextAlignment alignment = TextAlignment.Left) : this(text, position, relativeAnchor, color, font, fontSize, timeTillVanish, vanishTime, alignment)
	{
		this.outlineStrength = outlineStrength;
		this.outlineColor = outlineColor;
		// Only this constructor turns the outline on; texts built with the other constructor draw
		// without one.
		outline = true;
	}
	
	public void Update()
	{
		timeLeft -= Time.smoothDeltaTime;
		if (timeLeft < 0)
		{
			Vanished = true;
		}
		else if (timeLeft < vanishStartTime)
		{
			// Alpha falls off linearly. With a timeLeft of 0.25, a vanishStartTime of 1 and a
			// startAlpha of 0.8, the alpha becomes 0.2. When vanishTime is 0, this branch cannot
			// run, because any negative timeLeft is caught first, so there is no division by zero.
			color.a = timeLeft / vanishStartTime * startAlpha;
			outlineColor.a = color.a;
		}
	}
	
	public void Draw()
	{
		UnityHelper.SetFont(font, fontSize);
		if (outline)
			UnityHelper.ShowTextOutlined(text, position, relativeAnchor, color, outlineStrength, outlineColor, alignment, false, true);
		else
			UnityHelper.ShowText(text, position, relativeAnchor, color, alignment, false, true);
	}
	
	public bool Vanished { get; private set; }
}
