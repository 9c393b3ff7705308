using System.Collections.Generic;
using UnityEngine;

public class RingGenerator : MonoBehaviour
{
    // control over range of values for asteroids
    public Vector2 DimensionRange;
    public Vector2 Spacing;
    public float Radius;

    public int Count;
    public float Scale;

    // how distorted should the asteroids be?
    [Range(0f, 1f)]
    public float Distortion;

    List<Vector3> _Centroids;

    // Use this for initialization
    void Start()
    {
        List<Vector3>   verticesList    = new List<Vector3>();
        List<Vector3>   normalsList     = new List<Vector3>();
        List<int>       trianglesList   = new List<int>();
        List<Vector4>   tangentsList    = new List<Vector4>();
        List<Color>     colorList       = new List<Color>();

        float orientation = 0f;
        float x = 0f;

        // Chunks are laid out by angle around one circle in the XY plane. Each step is a full turn
        // divided by space. For example, space 50 gives about 0.126 rad.
        while (orientation < 2 * Mathf.PI)
        {
            // x and y are based on cos/sin
            Vector3 pos = new Vector3(Mathf.Cos(orientation) * Radius, Mathf.Sin(orientation) * Radius, 0f);

            // chunk size is random within the range
            float dimension = Random.Range(DimensionRange.x, DimensionRange.y);

            // get the chunk appended
            GenerateChunk(pos, dimension, verticesList, normalsList, tangentsList, trianglesList, colorList);

            // spacing is based on perlin noise
            x += Scale;
            float yNoise = Mathf.PerlinNoise(x, 0f);
            // Lerp clamps the noise into [0, 1], so space always stays between Spacing.x and
            // Spacing.y.
            float space = Mathf.Lerp(Spacing.x, Spacing.y, yNoise);
            // Both Spacing values must be above zero. A zero gives an infinite step, and a
            // negative one steps backward, so the loop might not end.
            orientation += (2 * Mathf.PI) / space;
        }

        // build the mesh
        Mesh mesh = new Mesh();
        // Each chunk adds 12 vertices. With Unity's default 16-bit index format, the mesh holds at
        // most 65535 vertices, which is 5461 chunks.
        mesh.SetVertices(verticesList);
        mesh.SetNormals(normalsList);
        mesh.SetTangents(tangentsList);
        mesh.SetTriangles(trianglesList, 0);
        mesh.SetColors(colorList);

        // apply the mesh
        GetComponent<MeshFilter>().sharedMesh = mesh;

        // pass the radius to the shader
        GetComponent<MeshRenderer>().material.SetFloat("_Radius", Radius);

        // cache the centroids for a later use
        _Centroids = normalsList;
    }

    // Generate a single asteroid chunk
    void GenerateChunk(Vector3 position, float dimension, 
        List<Vector3> vertices, List<Vector3> normals, List<Vector4> tangents, List<int> triangles, List<Color> colors)
    {
        // build a tetrahedron
        float sideLength = dimension;
        // This is the height of an equilateral triangle, s·√3/2; s = 2 gives 1.732.
        float height = Mathf.Sqrt(sideLength * sideLength - Mathf.Pow(0.5f * sideLength, 2));
        // This is the apex height of a regular tetrahedron, √(h² − s²/12) = s·√(2/3); s = 2 gives
        // 1.633.
        float bottomHeight = Mathf.Sqrt(height * height - (1f / 12f) * (sideLength * sideLength));

        // The base lies in the XZ plane, and the apex sits above the base centroid (s/2, h/3) on
        // Y.
        Vector3[] coords = new Vector3[4]
        {
            new Vector3(0, 0, 0),
            new Vector3(sideLength, 0, 0),
            new Vector3(sideLength / 2, 0, height),
            new Vector3(0.5f * sideLength, bottomHeight, height / 3)
        };

        // get the centroid
        Vector3 centroid = Vector3.zero;

        // if distort, then distort a little
        for(int i = 0; i < 4; ++i)
        {
            // Each vertex shifts up to ±dimension/2 × Distortion on each axis. For example,
            // dimension 2 with Distortion 0.5 gives ±0.5. Distortion 0 keeps the shape regular.
            float moveCap = dimension / 2 * Distortion;
            float moveBottom = -moveCap;
            coords[i] += new Vector3(Random.Range(moveBottom, moveCap), Random.Range(moveBottom, moveCap), Random.Range(moveBottom, moveCap));
            // The centroid is averaged from the distorted local points, then moved with them.
            centroid += coords[i];
        }
        centroid /= 4;

        for (int i = 0; i < 4; ++i)
        {
            coords[i] += position;
        }
        centroid += position;

        // create triangles
        int[] triangleIndices = new int[]
        {
            0, 1, 2,
            0, 3, 1,
            1, 3, 2,
            2, 3, 0
        };

        // get kind of a unique color
        Color quadIndex = Color.black;
        // One random unit direction per chunk goes into the tangents, widened to a Vector4 with w
        // = 0.
        Vector3 randomNormal = Random.insideUnitSphere.normalized;
        for (int i = 0; i < triangleIndices.Length; ++i)
        {
            // set the shader color once every triangle
            if (i % 3 == 0)
            {
                // Each face gets its own random red value, with green and blue at zero.
                quadIndex = new Color(Random.value, 0f, 0f);
            }

            // push onto the lists
            vertices.Add(coords[triangleIndices[i]]);
            colors.Add(quadIndex);
            // The normals carry the chunk centroid, not a surface direction. The shader reads it
            // from there, and it is cached as _Centroids.
            normals.Add(centroid);
            // No vertices are shared, so each face keeps its own color, and a chunk uses 12
            // vertices.
            triangles.Add(vertices.Count - 1);
            tangents.Add(randomNormal);
        }
    }
}
