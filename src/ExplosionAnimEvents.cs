/*
 * Swaps the emission texture on one renderer via a reused property block, and deactivates the
 * object, from public parameterless methods that animation events can call.
 */
using UnityEngine;

public class ExplosionAnimEvents : MonoBehaviour
{
	private void Start()
	{
		this.block = new MaterialPropertyBlock();
		// Seeds the block with the renderer's existing overrides, so later SetPropertyBlock calls
		// keep them.
		this.targetRend.GetPropertyBlock(this.block);
	}

	public void Map1()
	{
		// Assumes Start has created the block.
		this.block.SetTexture("_EmissionTexture", this.emissionMaps[0]);
		this.targetRend.SetPropertyBlock(this.block);
	}

	public void Map2()
	{
		this.block.SetTexture("_EmissionTexture", this.emissionMaps[1]);
		this.targetRend.SetPropertyBlock(this.block);
	}

	public void Map3()
	{
		this.block.SetTexture("_EmissionTexture", this.emissionMaps[2]);
		this.targetRend.SetPropertyBlock(this.block);
	}

	public void DisableObject()
	{
		base.gameObject.SetActive(false);
	}

	public void SetRandomRot()
	{
	}

	public Texture[] emissionMaps;

	public Renderer targetRend;

	private MaterialPropertyBlock block;
}
