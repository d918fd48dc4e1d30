/*
 * Shifts the hue of every vertex colour in all child meshes by hueShift, keeping saturation and
 * value. The mesh list is fetched again from the children on each call.
 */
using UnityEngine;

public class VertexColorShift : MonoBehaviour
{
    public MeshFilter[] meshFilter;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ColorShift(float hueShift)
    {
        meshFilter = GetComponentsInChildren<MeshFilter>();

        foreach (MeshFilter m in meshFilter)
        {
            Mesh m2 = m.mesh;
            Vector3[] vertices = m2.vertices;
            Color[] colors = new Color[vertices.Length];

            for (int i = 0; i < vertices.Length; i++)
            {
                if (i >= m2.colors.Length)
                break;

                float h, s, v;

                Color.RGBToHSV(m2.colors[i], out h, out s, out v);

                // Hue wraps around the 0–1 range, so 0.9 shifted by 0.2 becomes 0.1.
                h = Mathf.Repeat(h + hueShift, 1f);

                colors[i] = Color.HSVToRGB(h, s, v);

            }

            m2.colors = colors;
        }
    }
}
