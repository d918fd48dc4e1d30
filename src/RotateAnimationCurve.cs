using TMPro;
using UnityEngine;

// Token: 0x020000B9 RID: 185
public class RotateAnimationCurve : MonoBehaviour
{
	// Token: 0x04000401 RID: 1025
	public AnimationCurve curve;

	// Token: 0x04000402 RID: 1026
	public float speedMult = 1f;

	// Token: 0x04000403 RID: 1027
	public Vector3 axisIntensity = Vector3.zero;

	// Token: 0x04000404 RID: 1028
	public WrapMode loopMode;

	// Token: 0x06000405 RID: 1029 RVA: 0x000159CD File Offset: 0x00013BCD
	private void Start()
	{
		// Both ends are set because Time.time grows without bound, so evaluation soon runs past
		// the last key.
		this.curve.postWrapMode = this.loopMode;
		this.curve.preWrapMode = this.loopMode;
	}

	// Token: 0x06000406 RID: 1030 RVA: 0x000159F0 File Offset: 0x00013BF0
	private void Update()
	{
		// The curve value is scaled per axis. For example, a value of 0.5 with axisIntensity (0,
		// 90, 0) gives a 45° local Y rotation. It is set absolutely each frame, not accumulated.
		float curveValue = this.curve.Evaluate(Time.time * this.speedMult);
		base.transform.localEulerAngles = new Vector3(curveValue * this.axisIntensity.x, curveValue * this.axisIntensity.y, curveValue * this.axisIntensity.z);
	}
}
