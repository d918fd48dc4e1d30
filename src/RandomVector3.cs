using System;
using UnityEngine;

// Token: 0x0200009F RID: 159
public class RandomVector3 : MonoBehaviour
{
	// Token: 0x0400034E RID: 846
	public Vector3 variance;

	// Token: 0x060003C4 RID: 964 RVA: 0x000146F4 File Offset: 0x000128F4
	public Vector3 GetRandomVector()
	{
		// Each axis is drawn independently in [-variance, variance]. For example, variance (1, 0,
		// 2) gives x within ±1, y always 0 and z within ±2.
		return new Vector3(UnityEngine.Random.Range(-this.variance.x, this.variance.x), UnityEngine.Random.Range(-this.variance.y, this.variance.y), UnityEngine.Random.Range(-this.variance.z, this.variance.z));
	}

	// Token: 0x060003C5 RID: 965 RVA: 0x00014754 File Offset: 0x00012954
	public Vector3 GetRandomVector(Vector3 inputVec)
	{
		// Same per-axis offset as above, added to inputVec.
		return inputVec + new Vector3(UnityEngine.Random.Range(-this.variance.x, this.variance.x), UnityEngine.Random.Range(-this.variance.y, this.variance.y), UnityEngine.Random.Range(-this.variance.z, this.variance.z));
	}

	// Token: 0x060003C6 RID: 966 RVA: 0x000147BC File Offset: 0x000129BC
	public Vector3 GetRandomVector(Vector3 inputVec, Vector3 varianceOverride)
	{
		// Uses varianceOverride in place of the variance field.
		return inputVec + new Vector3(UnityEngine.Random.Range(-varianceOverride.x, varianceOverride.x), UnityEngine.Random.Range(-varianceOverride.y, varianceOverride.y), UnityEngine.Random.Range(-varianceOverride.z, varianceOverride.z));
	}

	// Token: 0x060003C7 RID: 967 RVA: 0x0001481C File Offset: 0x00012A1C
	public Vector3 GetEvenVector(Vector3 inputVec, float variance)
	{
		// One value is shared by all three axes, so the offset always lies on the (1,1,1)
		// diagonal. Variance 2 can give (1.5, 1.5, 1.5), but never mixed signs.
		float offset = UnityEngine.Random.Range(-variance, variance);
		return inputVec + new Vector3(offset, offset, offset);
	}
}
