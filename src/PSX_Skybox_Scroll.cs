/*
 * Each frame, advances time by scrollX per second and offsets the texture by animCurve at that
 * time. Colour, tiling and offset are written through a MaterialPropertyBlock.
 */
using UnityEngine;

public class PSX_Skybox_Scroll : MonoBehaviour {
	public float tilingX = 1, tilingY = 1;
	public Color texCol = Color.white;
	public Renderer rend;
	private MaterialPropertyBlock block;
	public AnimationCurve animCurve = new AnimationCurve();

	public float scrollX, scrollY, offsetX, offsetY;
	public float time;

	// Use this for initialization
	void Start () {
		block = new MaterialPropertyBlock();
		// Starts from the renderer's current overrides, so properties not set here are kept.
		rend.GetPropertyBlock(block);
	}
	
	// Update is called once per frame
	void Update () {
		
		time += (Time.deltaTime * scrollX);
		var offsetVal = animCurve.Evaluate(time);
        block.SetColor("_MainColor", texCol);
        // _MainTex_ST packs tiling in xy and offset in zw.
        block.SetVector("_MainTex_ST", new Vector4(tilingX, tilingY, offsetX + offsetVal, offsetY));
		rend.SetPropertyBlock(block);
	}
}
