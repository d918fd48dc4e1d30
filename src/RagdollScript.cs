using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Token: 0x0200009E RID: 158
public class RagdollScript : MonoBehaviour
{
	// Token: 0x06000372 RID: 882 RVA: 0x000125D7 File Offset: 0x000107D7
	private void OnEnable()
	{
		// Listening only while enabled means every active ragdoll, player or NPC, is destroyed
		// when "Respawn" fires; OnDisable removes the same handler.
		EventManager.StartListening("Respawn", this.DestroyRagdoll);
	}

	// Token: 0x06000373 RID: 883 RVA: 0x000125F3 File Offset: 0x000107F3
	private void OnDisable()
	{
		EventManager.StopListening("Respawn", this.DestroyRagdoll);
	}

	// Token: 0x06000374 RID: 884 RVA: 0x0001260F File Offset: 0x0001080F
	private void Awake()
	{
		this.gm = GameManager.Instance;
		// Only a player ragdoll hands its target to the player manager as the look target; NPC
		// ragdolls leave it unchanged.
		if (!this.npcRagdoll)
		{
			this.gm.playerManager._ragdollLookTarget = this.target;
		}
	}

	// Token: 0x06000375 RID: 885 RVA: 0x00012640 File Offset: 0x00010840
	private void Start()
	{
		if (!this.npcRagdoll)
		{
			// Player ragdolls copy the current character's mesh and material so the body matches
			// the chosen style; this needs a SkinnedMeshRenderer on this object or a child.
			SkinnedMeshRenderer bodyRenderer = base.GetComponentInChildren<SkinnedMeshRenderer>();
			PlayerStyleData currentCharacter = this.gm.playerManager.currentCharacter;
			bodyRenderer.sharedMesh = currentCharacter.PlayerModel;
			bodyRenderer.material = currentCharacter.PlayerMaterial;
		}
	}

	// Token: 0x06000376 RID: 886 RVA: 0x0001267D File Offset: 0x0001087D
	private void DestroyRagdoll()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	// Token: 0x06000377 RID: 887 RVA: 0x0001268A File Offset: 0x0001088A
	private IEnumerator WaitToKill(float time)
	{
		// Destroys this object after time seconds, but only if started as a coroutine.
		yield return new WaitForSeconds(time);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
	}

	// Token: 0x04000349 RID: 841
	private GameManager gm;

	// Token: 0x0400034A RID: 842
	public Transform target;

	// Token: 0x0400034B RID: 843
	public Rigidbody rootRB;

	// Token: 0x0400034C RID: 844
	public bool npcRagdoll;

	// Token: 0x0400034D RID: 845
	private Coroutine co;
}
