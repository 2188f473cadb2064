/*
 * Gives a TextMesh the same show-then-fade timing as GuiVanishingText, and destroys its GameObject
 * once time runs out. Init relies on the textMesh reference that Awake assigns.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh), typeof(MeshRenderer))]
public class VanishingTextMesh : MonoBehaviour
{
	private TextMesh textMesh;
	
	private float timeLeft;
	private float vanishStartTime;
	private float startAlpha;
	
	public void Init(string text, Color color, float timeTillVanish, float vanishTime)
	{
		textMesh.text = text;
		textMesh.color = color;
		timeLeft = timeTillVanish + vanishTime;
		vanishStartTime = vanishTime;
		// The alpha of the color just assigned becomes the start point for the linear fade.
		startAlpha = Alpha;
	}
	
	private void Awake()
	{
		textMesh = GetComponent<TextMesh>();
	}
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
		timeLeft -= Time.smoothDeltaTime;
		if (timeLeft < 0)
		{
			Destroy(gameObject);
		}
		else if (timeLeft < vanishStartTime)
		{
			Alpha = timeLeft / vanishStartTime * startAlpha;
		}
	}
	
	private float Alpha
	{
		get { return textMesh.color.a; }
		set { Color color = textMesh.color; color.a = value; textMesh.color = color; }
	}
}
