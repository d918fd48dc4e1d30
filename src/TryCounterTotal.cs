/*
 * Shows the all-time try total as digits on a row of renderers, each picking one cell from a
 * sprite-sheet texture. Every frame Update reads the total from the achievement manager, caps it
 * at maxCount and redraws only when it differs from the last drawn value. UpdateCount pads the
 * number to four digits and gives digit i to renderer i. GetOffset turns a digit into a texture
 * offset by stepping across columnsRows cells.
 */
using UnityEngine;

public class TryCounterTotal : MonoBehaviour
{
    GameManager gm;
    public Vector2 columnsRows = new Vector2(5, 2);

    public Renderer[] standRenderers; 
    public int count = 0;
    public int maxCount = 9999;
    private MaterialPropertyBlock block;
    /// <summary>
    /// Starts at -1 so the first Update always draws, even when the total is 0.
    /// </summary>
    private int lastCount = -1;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        count = gm.achievementManager.triesTotal;
        if (count > maxCount)
        {
            count = maxCount;
        }

        if (lastCount != count)
        {
            UpdateCount();
        }
    }

    void UpdateCount()
    {
        // "d4" pads to at least four digits, so 42 becomes "0042" and the first renderer shows the
        // thousands digit.
        string countFormat = count.ToString("d4");

        for (int i = 0; i < standRenderers.Length; i++)
        {
            SetTexOffset(standRenderers[i], countFormat[i].ToString());
        }
        lastCount = count;
    }

    void SetTexOffset(Renderer rend, string indexstring)
    {
        block = new MaterialPropertyBlock();
        Vector2 spriteIndex = GetOffset(int.Parse(indexstring));        
        // Tiling stays at 1 and only the offset moves; the cell size has to come from the
        // material's own tiling.
        block.SetVector("_MainTex_ST", new Vector4(1, 1, spriteIndex.x, spriteIndex.y));
        // The block is applied to material index 1 of the renderer, not to index 0.
        rend.SetPropertyBlock(block, 1);
    }

    Vector2 GetOffset(int spriteIndex)
    {
        Debug.Log("Getting Index at: " + spriteIndex);
        //this will subdivide the material by x and y tiling values, then offset the material by its own tiling values
        // _MainTex_ST

        float xOffset = 0;
        float yOffset = 0;

        float xTiling = 1f / columnsRows.x;
        float yTiling = -1f / columnsRows.y;

        // Steps once per digit across a row, left to right; when x reaches the last column it goes
        // back to 0 and y moves one row down (negative). With 5 columns and 2 rows, digit 3 gives
        // (0.6, 0).
        for (int i = 0; i < spriteIndex; i++)
        {
            if(xOffset < 1f - xTiling)
            {
                xOffset += xTiling;
            }
            else
            {
                xOffset = 0;
                yOffset += yTiling;
            }
        }

        Vector2 output = new Vector2(xOffset, yOffset);
        return output;
    }
}
