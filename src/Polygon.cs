using UnityEngine;
using System.Collections.Generic;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// The wheel's outline. UpdateComponents rebuilds the wheel from Points: a front and a back face,
    /// Thickness apart, each a fan of triangles, joined by side faces. The mesh is shown through the
    /// MeshFilter and collides through the MeshCollider.
    /// </summary>
    public class Polygon : MonoBehaviour
    {
        public List<Vector2> Points = new List<Vector2>();
        public float Thickness = 0.5f;

        public void UpdateComponents()
        {
            int count = Points.Count;
            Vector3[] vertices = new Vector3[count * 2];
            List<int> triangles = new List<int>();

            for (int i = 0; i < count; i++)
            {
                vertices[i] = new Vector3(Points[i].x, Points[i].y, -Thickness / 2);
                vertices[i + count] = new Vector3(Points[i].x, Points[i].y, Thickness / 2);
            }
            for (int i = 1; i < count - 1; i++)
            {
                triangles.AddRange(new int[] { 0, i, i + 1 });
                triangles.AddRange(new int[] { count, count + i + 1, count + i });
            }
            for (int i = 0; i < count && count > 2; i++)
            {
                int next = (i + 1) % count;
                triangles.AddRange(new int[] { i, i + count, next });
                triangles.AddRange(new int[] { next, i + count, next + count });
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = triangles.ToArray();
            GetComponent<MeshFilter>().mesh = mesh;
            GetComponent<MeshCollider>().sharedMesh = mesh;
        }
    }
}
