// Stand-in for Unity's Mesh and MeshFilter, not the engine: keeps what is set on it; arrays are copied in and out as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _Vertices = new Vector3[0];
        Vector3[] _Normals = new Vector3[0];
        Vector4[] _Tangents = new Vector4[0];
        Color[] _Colors = new Color[0];
        int[] _Triangles = new int[0];
        readonly Vector2[][] _UVs = { new Vector2[0], new Vector2[0], new Vector2[0], new Vector2[0] };

        public Bounds bounds { get; private set; }

        public int vertexCount
        {
            get { return _Vertices.Length; }
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_Vertices.Clone(); }
            set
            {
                _Vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_Normals.Clone(); }
            set { _Normals = (Vector3[])value.Clone(); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])_Tangents.Clone(); }
            set { _Tangents = (Vector4[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])_Colors.Clone(); }
            set { _Colors = (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])_Triangles.Clone(); }
            set { _Triangles = (int[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_UVs[0].Clone(); }
            set { _UVs[0] = (Vector2[])value.Clone(); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])_UVs[1].Clone(); }
            set { _UVs[1] = (Vector2[])value.Clone(); }
        }

        public Vector2[] uv3
        {
            get { return (Vector2[])_UVs[2].Clone(); }
            set { _UVs[2] = (Vector2[])value.Clone(); }
        }

        public Vector2[] uv4
        {
            get { return (Vector2[])_UVs[3].Clone(); }
            set { _UVs[3] = (Vector2[])value.Clone(); }
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices.ToArray();
        }

        public void SetNormals(List<Vector3> inNormals)
        {
            _Normals = inNormals.ToArray();
        }

        public void SetTangents(List<Vector4> inTangents)
        {
            _Tangents = inTangents.ToArray();
        }

        public void SetColors(List<Color> inColors)
        {
            _Colors = inColors.ToArray();
        }

        /// <summary>
        /// The submesh argument is ignored and the indices are not checked against vertexCount,
        /// whereas Unity uses the submesh index and reports an error for indices that point past
        /// the vertices.
        /// </summary>
        public void SetTriangles(List<int> inTriangles, int submesh)
        {
            _Triangles = inTriangles.ToArray();
        }

        /// <summary>
        /// Only channels 0 to 3 exist here, so a higher channel throws; Unity accepts channels 0 to
        /// 7.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs)
        {
            _UVs[channel] = uvs.ToArray();
        }

        public void RecalculateBounds()
        {
            if (_Vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var result = new Bounds(_Vertices[0], Vector3.zero);
            foreach (Vector3 vertex in _Vertices) result.Encapsulate(vertex);
            bounds = result;
        }
    }

    public sealed class MeshFilter : Component
    {
        [field: SerializeField]
        public Mesh sharedMesh { get; set; }
    }
}
