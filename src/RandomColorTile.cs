/*
 * Picks a random point on a gradient for this tile's color and, when animated, slides that point
 * back and forth between the gradient's ends every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Random, animated tile.
/// </summary>
public class RandomColorTile : MonoBehaviourBase {

	public Gradient gradient;

	public bool animated;
	public RandomValueSwitcher animationSpeed;

	private float value;
	private Renderer myRenderer;
	private float animationDirection;

	private void Awake() {
		myRenderer = GetComponentInChildren<Renderer>();
		value = UnityEngine.Random.value;
		myRenderer.material.color = gradient.Evaluate(value);
		animationDirection = MathUtil.RandomSign;
		animationSpeed.Initialize();
	}

	private void Update() {
		if (!animated) {
			return;
		}
		animationSpeed.Update();
		var animationSpeedValue = animationSpeed.CurrentValue;
		value += animationSpeedValue * animationDirection * Time.deltaTime;
		
		// keep in range
		if (value > 1f) {
			// Clamp and reverse so the color ping-pongs, e.g. 0.98 plus speed 0.5 times 0.1 s
			// gives 1.03, which becomes 1 now moving downward.
			value = 1f;
			animationDirection *= -1f;
		}
		else if (value < 0f) {
			value = 0f;
			animationDirection *= -1f;
		}
		
		myRenderer.material.color = gradient.Evaluate(value);
	}
}
