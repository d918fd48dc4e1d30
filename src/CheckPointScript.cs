/*
 * While active, the checkpoint marks its area as the GameManager's last checkpoint area every
 * frame, keeps its particles playing, and lights flames to show PlayerManager.checkPointAttempts.
 * While inactive, it stops the particles. An object tagged Player entering its trigger outside the
 * Ending state hands this checkpoint to PlayerManager.SetNewCheckpoint.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class CheckPointScript : MonoBehaviour
{
    private GameManager gm;
    public Transform spawnPoint;
    public int checkpointIndex;
    public int areaIndex;
    public bool active;
    public bool activeGlide;
    public GameObject[] flames;
    int prevAttempts;
    public Animator animator;
    public ParticleSystem particles;

    void Start()
    {
        gm = GameManager.Instance;

        // Without an assigned spawn point, the checkpoint's own transform is used.
        if (!spawnPoint)
        {
            spawnPoint = transform;
        }

        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (active)
        {
            gm.lastCheckpointArea = areaIndex;

            if (!particles.isPlaying)
            {
                particles.Play();
            }

            int attempts = gm.playerManager.checkPointAttempts;

            // Attempts map to lit flames: -1 lights all three, 0 lights none, and 1 to 3 light
            // that many from the first. Any other value leaves the flames as they were. flames
            // needs at least three entries.
            if (attempts == -1) //Max Attempts
            {
                flames[0].SetActive(true);
                flames[1].SetActive(true);
                flames[2].SetActive(true);
            }
            else if (attempts == 0) //Ran out
            {
                flames[0].SetActive(false);
                flames[1].SetActive(false);
                flames[2].SetActive(false);
            }
            else if (attempts == 1)
            {
                flames[0].SetActive(true);
                flames[1].SetActive(false);
                flames[2].SetActive(false);
            }
            else if (attempts == 2)
            {
                flames[0].SetActive(true);
                flames[1].SetActive(true);
                flames[2].SetActive(false);
            }
            else if (attempts == 3)
            {
                flames[0].SetActive(true);
                flames[1].SetActive(true);
                flames[2].SetActive(true);
            }
        }
        else
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && gm.gameState != GameManager.GameState.Ending)
        {
            if (gm.gameState != GameManager.GameState.Ending)
            {
                gm.playerManager.SetNewCheckpoint(this);
            }
            else if (activeGlide)
            {
                gm.playerManager.SetNewCheckpoint(this);
            }
        }
    }
}
