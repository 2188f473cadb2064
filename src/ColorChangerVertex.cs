/*
 * Gives each vertex its own color every frame: red, green and blue are absolute sines of level
 * time at three speeds, each shifted by that vertex's distance from the mesh's local origin, so
 * the tint forms a moving gradient.
 */
using UnityEngine;

public class ColorChangerVertex : MonoBehaviour
{
    private Mesh mesh;
    private Color[] meshColors;

    private void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        meshColors = new Color[mesh.vertices.Length];
    }

    void Update()
    {
        for (var i = 0; i < meshColors.Length; i++)
        {
            // A vertex about 1.57 units from the local origin starts with red near its peak, since
            // |sin(1.57)| is about 1.
            var positionXYAddition = mesh.vertices[i].magnitude;

            var r = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + positionXYAddition));
            var g = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 0.45f + positionXYAddition));
            var b = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 1.2f + positionXYAddition));
            var c = new Color(r, g, b);
            meshColors[i] = c;
        }
        mesh.colors = meshColors;
    }
}
