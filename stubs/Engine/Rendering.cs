// Stand-in for the engine's rendering objects (Renderer, Material, Shader, MeshFilter, Mesh, Light, DynamicGI), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class Shader : Object {
        /// <summary>
        /// Unlike Unity, which returns null for an unknown shader name, this stub always returns a
        /// new Shader with that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object {
        Dictionary<string, Color> colors = new();
        HashSet<string> keywords = new();
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(Material source) {
            name = source.name;
            colors = new(source.colors); keywords = new(source.keywords);
        }
        public Color GetColor(string prop) => colors.TryGetValue(prop, out var c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string prop, Color c) => colors[prop] = c;
        public void EnableKeyword(string k) => keywords.Add(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] bool ownsMaterial;
        public Material material {
            get {
                if (!ownsMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                ownsMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component {
        public Mesh sharedMesh;
        [System.NonSerialized] bool ownsMesh;
        public Mesh mesh {
            get {
                if (!ownsMesh) sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                ownsMesh = true;
                return sharedMesh;
            }
            set { sharedMesh = value; ownsMesh = true; }
        }
    }

    public struct CombineInstance {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount => vertices.Length;
        internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds };
        public void RecalculateBounds() {
            if (vertices.Length == 0) { bounds = default; return; }
            Vector3 mn = vertices[0], mx = vertices[0];
            foreach (var v in vertices) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
            bounds.SetMinMax(mn, mx);
        }
        /// <summary>
        /// mergeSubMeshes and hasLightmapData are ignored, so every source goes into one triangle
        /// list; Unity keeps separate submeshes when mergeSubMeshes is false.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true, bool hasLightmapData = false) {
            var vs = new List<Vector3>();
            var ts = new List<int>();
            foreach (var ci in combine) {
                if (ci.mesh == null) continue;
                int baseIndex = vs.Count;
                foreach (var v in ci.mesh.vertices) vs.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                foreach (var t in ci.mesh.triangles) ts.Add(baseIndex + t);
            }
            vertices = vs.ToArray(); triangles = ts.ToArray();
            RecalculateBounds();
        }
        internal static Mesh Cube() {
            var m = new Mesh { name = "Cube", triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 } };
            m.vertices = new Vector3[8];
            for (int i = 0; i < 8; i++) m.vertices[i] = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
            m.RecalculateBounds();
            return m;
        }
    }

    public class Light : Behaviour { }

    public static class DynamicGI {
        /// <summary>
        /// Empty bodies, so emission and environment lighting never change, unlike Unity.
        /// </summary>
        public static void SetEmissive(Renderer renderer, Color color) { }
        public static void UpdateEnvironment() { }
    }
}
