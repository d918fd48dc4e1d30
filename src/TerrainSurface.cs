/*
 * Reads the terrain splatmap cell under a world position and returns one weight per layer, or the
 * diffuse texture of the layer with the largest weight.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TerrainSurface
{
    public static float[] GetTextureMix(Terrain terrain, Vector3 worldPos)
    {
        TerrainData termData = terrain.terrainData;
        Vector3 tempTerrainPos = terrain.transform.position;

        // World X and Z are made relative to the terrain origin, divided by the terrain size and
        // scaled to alphamap cells. For example, 25 m into a 100 m terrain with a 512-wide map
        // gives cell 128.
        int mapX = (int)(((worldPos.x - tempTerrainPos.x) / termData.size.x) * termData.alphamapWidth);
        int mapZ = (int)(((worldPos.z - tempTerrainPos.z) / termData.size.z) * termData.alphamapHeight);

        float[,,] splatmapData = termData.GetAlphamaps(mapX, mapZ, 1, 1);

        float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

        for (int i = 0; i < cellMix.Length; i++)
        {
            cellMix[i] = splatmapData[0, 0, i];
        }

        return cellMix;
    }

    public static Texture2D GetMainTexture(Terrain terrain, Vector3 worldPos)
    {
        float[] mix = GetTextureMix(terrain, worldPos);

        // Starting from 0 means layer 0 is returned if every weight is 0. On a tie, the earlier
        // layer wins because the comparison is strict.
        float highestMixValue = 0;
        int highestIndex = 0;

        for (int i = 0; i < mix.Length; i++)
        {
            if (mix[i] > highestMixValue)
            {
                highestIndex = i;
                highestMixValue = mix[i];
            }
        }

        return terrain.terrainData.terrainLayers[highestIndex].diffuseTexture;
    }
}
