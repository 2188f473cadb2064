/*
 * Fades a TextMesh's material alpha in and out with coroutines. Show waits showTimeDelay and then
 * fades up to fullAlpha over fadeTime. Hide fades down at once with no delay. Each call stops any
 * running fade, so the last call wins.
 */
using System.Collections;
using UnityEngine;

public class IntroductionText : MonoBehaviour
{
	private bool visible;
	
	[SerializeField]
	private float showTimeDelay = 4f;
	
	[SerializeField]
	private float fadeTime = 1f;
	
	[SerializeField]
	private float fullAlpha = 1f;
	
	public string Text { get { return GetComponent<TextMesh>().text; } set { GetComponent<TextMesh>().text = value; } }
	public bool Showing { get { return this.gameObject.activeInHierarchy && visible; } }
	
	public void Show()
	{
		StopAllCoroutines();
		StartCoroutine(ShowText());
	}
	
	public void Hide()
	{
		StopAllCoroutines();
		StartCoroutine(HideText());
	}
	
	private IEnumerator ShowText()
	{
		visible = true;
		
		Color color = this.renderer.material.color;
		// The alpha is zeroed at once, so the text stays invisible during the delay.
		color.a = 0;
		this.renderer.material.color = color;

		yield return new WaitForSeconds(showTimeDelay);
		
		Countdown countdown = new Countdown(fadeTime);
		while (!countdown.Update(UnityHelper.RealDeltaTime))
		{
			color.a = countdown.Percent * fullAlpha;
			this.renderer.material.color = color;
			yield return null;
		}
		// After the loop the alpha is set to exactly fullAlpha, whatever fraction the last step
		// left.
		color.a = fullAlpha;
		this.renderer.material.color = color;
	}
	
	
	private IEnumerator HideText()
	{
		visible = false;
		
		Countdown countdown = new Countdown(fadeTime);
		Color color = this.renderer.material.color;
		while (!countdown.Update(UnityHelper.RealDeltaTime))
		{
			// The fade-out always runs from fullAlpha, even when a fade-in was cut off part way.
			color.a = (1 - countdown.Percent) * fullAlpha;
			this.renderer.material.color = color;
			yield return null;
		}
		color.a = 0;
		this.renderer.material.color = color;
	}
}
