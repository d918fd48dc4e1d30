using System;
using UnityEngine;

// Token: 0x02000086 RID: 134
[CreateAssetMenu(fileName = "flameType", menuName = "Flame Type", order = 51)]
public class FlameType : ScriptableObject
{
    // Token: 0x04000305 RID: 773
    [SerializeField]
    private float emissionRate = 0.5f;

    // Token: 0x04000306 RID: 774
    [SerializeField]
    private Gradient flameColor;

    // Token: 0x04000307 RID: 775
    [SerializeField]
    private Vector2 lifeTime;

    // Token: 0x04000308 RID: 776
    [SerializeField]
    private bool emitAll;

    // Token: 0x170000CF RID: 207
    // (get) Token: 0x060002F5 RID: 757 RVA: 0x0000EE74 File Offset: 0x0000D074
    public Gradient FlameColor
    {
        get
        {
            // Gradient is a reference type, so callers get the asset's own instance, and edits to
            // it reach every user of this FlameType.
            return this.flameColor;
        }
    }

    // Token: 0x170000D0 RID: 208
    // (get) Token: 0x060002F6 RID: 758 RVA: 0x0000EE8C File Offset: 0x0000D08C
    public float EmissionRate
    {
        get
        {
            // New assets default to 0.5.
            return this.emissionRate;
        }
    }

    // Token: 0x170000D1 RID: 209
    // (get) Token: 0x060002F7 RID: 759 RVA: 0x0000EEA4 File Offset: 0x0000D0A4
    public Vector2 LifeTime
    {
        get
        {
            // Both components are returned as authored; no ordering between x and y is enforced
            // here.
            return this.lifeTime;
        }
    }

    // Token: 0x170000D2 RID: 210
    // (get) Token: 0x060002F8 RID: 760 RVA: 0x0000EEBC File Offset: 0x0000D0BC
    public bool EmitAll
    {
        get
        {
            return this.emitAll;
        }
    }
}
