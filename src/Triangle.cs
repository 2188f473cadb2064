using System.Linq;
using UnityEngine;

/// <summary>
/// Handles drawing a triangle mesh
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class Triangle : MonoBehaviour
{

    Mesh mesh;

    /// <summary>
    /// Vertices of the mesh.
    /// </summary>
    Vector3[] vertices; //Base triangle 0 is center, 1-3 is outter points
    /// <summary>
    /// Triangles of the mesh.
    /// </summary>
    int[] triangles;
    /// <summary>
    /// Colors of the mesh
    /// </summary>
    Color[] colors;
    /// <summary>
    /// Normals of the mesh
    /// </summary>
    Vector3[] normals;

    [SerializeField]
    Vector3 normal = Vector3.back;

    [SerializeField]
    Vector3[] points = new Vector3[3];

    void OnEnable()
    {
        UpdateMesh();
    }

    void OnDisable()
    {
        //Only need Immediate destroy in editor, but by doing at runtime, we could get an error
        if (Application.isEditor)
        {
            GetComponent<MeshFilter>().mesh = null;
            DestroyImmediate(mesh);
        }
    }

    // Called on attach in editor
    void Reset()
    {
        UpdateMesh();
    }

    /// <summary>
    /// Updates the mesh based on settings
    /// </summary>
    public void UpdateMesh()
    {
        if (mesh != null)
        {
            DestroyImmediate(mesh);
        }
        mesh = new Mesh();
        mesh.name = "Generated Triangle Mesh";
        mesh.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInEditor | HideFlags.NotEditable;

        vertices = new Vector3[points.Length + 1];
        colors = new Color[vertices.Length];
        normals = new Vector3[vertices.Length];
        triangles = new int[points.Length * 3];

        //Initialize all values here
        for (int i = 0; i < vertices.Length; i++)
        {
            colors[i] = Color.white;
            normals[i] = normal;
        }

        //Find the midpoint of the points
        Vector3 midpoint = new Vector3();
        midpoint = points.Aggregate(midpoint, (current, point) => current + point) / points.Length;

        vertices[0] = midpoint;

        int j = 1;
        int k = 1;
        while (j < vertices.Length)
        {
            vertices[j] = points[j - 1];

            //Going counter clockwise so we can show a front face
            triangles[k] = j;
            triangles[k + 1] = j + 1;
            j++;
            k += 3;
        }

        triangles[triangles.Length - 1] = 1;


        mesh.vertices = vertices;
        mesh.triangles = triangles;

        mesh.uv = new Vector2[vertices.Length];
        mesh.colors = colors;
        mesh.normals = normals;

        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            meshFilter.mesh = mesh;
        }

        MeshCollider meshCollider = GetComponent<MeshCollider>();
        if (meshCollider != null)
        {
            meshCollider.sharedMesh = mesh;
        }
    }
}
