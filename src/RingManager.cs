using TMPro;
using UnityEngine;
using UnityEngine.Events;

// Token: 0x020000AF RID: 175
public class RingManager : MonoBehaviour
{
	// Token: 0x04000392 RID: 914
	public int ringCount;

	// Token: 0x04000393 RID: 915
	public int collectedRings;

	// Token: 0x04000394 RID: 916
	public TextMeshProUGUI displayText;

	// Token: 0x04000395 RID: 917
	public UnityEvent ringsFinished;

	// Token: 0x060003DB RID: 987 RVA: 0x00014EB8 File Offset: 0x000130B8
	private void Start()
	{
	}

	// Token: 0x060003DC RID: 988 RVA: 0x00014EBA File Offset: 0x000130BA
	private void Update()
	{
	}

	// Token: 0x060003DD RID: 989 RVA: 0x00014EBC File Offset: 0x000130BC
	public void AddRing()
	{
		// Each ring registers itself here, so the total grows as rings are added.
		this.ringCount++;
		if (this.displayText)
		{
			// Shown as "collected/total", e.g. "3/10".
			this.displayText.text = this.collectedRings + "/" + this.ringCount;
		}
	}

	// Token: 0x060003DE RID: 990 RVA: 0x00014F14 File Offset: 0x00013114
	public void CollectRing()
	{
		this.collectedRings++;
		if (this.displayText)
		{
			this.displayText.text = this.collectedRings + "/" + this.ringCount;
		}
		// Equality rather than >= means the finish event fires once, on reaching the total, and
		// not for later collections.
		if (this.collectedRings == this.ringCount)
		{
			this.RingsFinished();
		}
	}

	// Token: 0x060003DF RID: 991 RVA: 0x00014F84 File Offset: 0x00013184
	public void RingsFinished()
	{
		Debug.Log("You did it!");
		this.ringsFinished.Invoke();
	}
}
