// Stand-in for the game engine's meshes and lights (Unity). The renderer is not rebuilt: a mesh only
// holds its data, and static batching records which objects were batched under which root.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh
    {
        public Vector3[] vertices;
        public Color[] colors;
        public int[] triangles;
        public Bounds bounds;

        public void RecalculateBounds()
        {
            Vector3 min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
            Vector3 max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
            bounds.extents = (max - min) * 0.5f;
            bounds.center = min + bounds.extents;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public sealed class Light : Component
    {
        public Color color = Color.white;
        public float intensity = 1.0f;
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Each batch: its root and the objects batched under it.
        /// </summary>
        public static List<KeyValuePair<GameObject, GameObject[]>> s_batches = new List<KeyValuePair<GameObject, GameObject[]>>();

        public static void Combine(GameObject[] _gameObjects, GameObject _staticBatchRoot)
        {
            s_batches.Add(new KeyValuePair<GameObject, GameObject[]>(_staticBatchRoot, _gameObjects));
        }
    }
}
