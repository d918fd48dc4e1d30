using UnityEngine;

/*
Surface type / index
0 - Default
1 - Grass
2 - Stone
*/

public class FootstepSurface : MonoBehaviour
{
    /// <summary>
    /// Plain int with no range check here, so values outside 0-2 are accepted.
    /// </summary>
    [Tooltip("0 - Default\n1 - Grass\n2 - Stone")]
    public int surfaceIndex;
}
