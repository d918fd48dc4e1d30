/*
 * Scrolls one of this renderer's material textures by moving its offset each frame at speed along
 * direction.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
   private Material scrollableMat;

    public int meshMaterialID;
    public string textureName = "_MainTex";
    private Vector2 currentOffset;
    public Vector2 direction = new Vector2(1.0f, 0.0f);
    public float speed = 1.0F;

    void Awake()
    {
        // Reading materials gives this renderer its own material instances, so the scrolling
        // doesn't change other objects that share the material.
        scrollableMat = GetComponent<Renderer>().materials[meshMaterialID];
        currentOffset = scrollableMat.GetTextureOffset(textureName);
    }

    // Update is called once per frame
    void Update()
    {
        currentOffset += direction * (speed * Time.deltaTime);
        scrollableMat.SetTextureOffset(textureName, currentOffset);
    }

}
