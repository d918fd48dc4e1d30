/*
 * Holds one area's lighting, ambience, mixer snapshot and skybox settings. Each group goes to the
 * GameManager's services through its own public method, so callers choose which groups to apply
 * and in what order. Save and load calls pass straight to the AchievementManager.
 */
using UnityEngine;

public class AreaTriggerInterface : MonoBehaviour
{
    private GameManager gm;
    public float blendTime = 5;
    public DirectionLightData lightData;
    public float ambienceVol = 0.1f;
    public float ambiencePitch = 1f;
    public AudioClip ambienceClip;
    public float fadeSpeed = 0.1f;
    public int snapshotIndex;
    public float snapshotTransitionTime = 1f;
    [Header("Skybox")]
    public Texture skyTex;
    public Material skyMat;
    public Color skyCol = Color.white;

    void Start()
    {
        gm = GameManager.Instance;
    }

    public void SetLighting()
    {
        if (lightData)
        {
            gm.directionalLight.BlendToLighting(lightData, blendTime);
        }
    }
    public void SetAmbience()
    {
        gm.audioManager.AmbienceTransitionClip(ambienceClip, fadeSpeed, ambienceVol, ambiencePitch);
    }

    public void SnapshotTransition()
    {
        gm.audioManager.SnapShotTransition(snapshotIndex, snapshotTransitionTime);
    }

    /// <summary>
    /// Texture and material are replaced only when assigned here, but the colour is always written,
    /// and the skybox object must carry a PSX_Skybox component.
    /// </summary>
    public void SetSkybox()
    {
        if (skyTex)
        {
            gm.skybox.texture = skyTex;
        }

        if (skyMat)
        {
            gm.skybox.material = skyMat;
        }

        gm.skybox.GetComponent<PSX_Skybox>().texCol = skyCol;
    }

    public void SaveData()
    {
        gm.achievementManager.SaveData();
    }

    public void LoadData()
    {
        gm.achievementManager.LoadData();
    }
}
