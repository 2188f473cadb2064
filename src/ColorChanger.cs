/*
 * Tints the whole mesh one shared color each frame: red, green and blue are absolute sines of
 * level time at three speeds, so each stays between 0 and 1.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{

	Mesh mesh;
	Color[] meshColors;

	void Start ()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		meshColors = new Color[mesh.vertices.Length];
	}
	
	void Update ()
	{
        // Shifts every channel's phase by a third of the object's distance from the world origin,
        // so an object 3 units away runs 1 radian ahead.
        var positionXYAddition = transform.position.magnitude / 3;

		float r = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + positionXYAddition));
		float g = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 0.45f + positionXYAddition));
		float b = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 1.2f + positionXYAddition));
		var c = new Color(r, g, b);
        for (var i = 0; i < meshColors.Length; i++)
        {
            meshColors[i] = c;
        }
		mesh.colors = meshColors;
	}
}
