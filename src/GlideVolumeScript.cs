using UnityEngine;

public class GlideVolumeScript : MonoBehaviour
{
    public GameObject vol;
    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame, so vol is active only in the Ending state, whatever else toggles it.
        if (gm.gameState == GameManager.GameState.Ending)
        {
            vol.SetActive(true);
        }
        else
        {
            vol.SetActive(false);
        }
    }
}
