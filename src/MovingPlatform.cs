/*
 * Drives a platform through a chain of waypoints with a DOTween sequence built once in Start, and
 * Update plays or pauses it to match the move flag. Each frame it also records how far the
 * platform moved since the last frame, which drives the movement audio, and it can restart the
 * path while the player is dead.
 */
using UnityEngine;
using DG.Tweening;

public class MovingPlatform : PlatformBase
{
    public Transform[] points;
    public float pathTime = 1f;
    public LoopType loopMode = LoopType.Yoyo;
    public int loops = -1;

    [Header("Controls")]
    public bool move;
    public float endDelayTime;

    public AudioSource moveAudio;
    public AudioSource stopAudio;
    public bool restartOnDeath = false;

    [Header("Gizmos")]
    public Vector3 gizmoSize = new Vector3(0.5f, 0.5f, 0.5f);
    public Color gizmoColor = Color.blue;

    // debug vars
    [Header("Info")]
    private Vector3 lastPosition;
    private bool audioHasPlayed = false;
    private int currentIndex = 0;
    private Sequence pathSequence;
    private GameManager gm;

    void Start()
    {
        // Snapping to the first point means the opening tween, which targets this same point,
        // moves nothing and acts as a wait of endDelayTime.
        platform.position = points[0].position;

        CreateSequence();
        lastPosition = transform.position;
        gm = GameManager.Instance;
    }

    void Update()
    {
        // Checking IsPlaying stops Play or Pause from being called again every frame once the
        // sequence already matches move.
        if (move == true && pathSequence.IsPlaying() == false)
        {
            Debug.Log("PlayingPath");
            pathSequence.Play();
        }
        else if (move == false && pathSequence.IsPlaying() == true)
        {
            pathSequence.Pause();
            Debug.Log("PausingPath");
        }

        UpdateDeltaPosition();
        PlayAudio();

        if (restartOnDeath && gm.playerManager._isDead)
        {
            RestartPath();
        }
    }

    void OnDrawGizmos()
    {
        if (points.Length > 0)
        {
            Vector3 lastPosition = Vector3.zero;

            foreach (Transform point in points)
            {
                Gizmos.color = gizmoColor;
                Vector3 position = point.position;
                Gizmos.DrawCube(position, gizmoSize);

                // Zero means no earlier point, so the first point draws no line, and a point
                // placed exactly at the world origin draws no line to the point after it.
                if (lastPosition != Vector3.zero)
                {
                    Gizmos.color = gizmoColor;
                    Gizmos.DrawLine(position, lastPosition);
                }

                lastPosition = point.position;
            }
        }
    }

    void CreateSequence()
    {
        pathSequence = DOTween.Sequence();

        for (int i = 0; i < points.Length; i++)
        {
            if (i == 0) // first path, give it a delay time (optional)
            {
                pathSequence.Append(

                    platform.DOMove(points[i].position, endDelayTime).SetEase(Ease.Linear)
                    );
            }
            else
            {
                pathSequence.Append(platform.DOMove(points[i].position, pathTime).SetEase(Ease.Linear));
            }
        }
        // With the default loops of -1, DOTween repeats the path without end, and Yoyo runs it
        // back in reverse after each forward pass.
        pathSequence.SetLoops(loops, loopMode);
    }

    void PlayAudio()
    {
        if (moveAudio && stopAudio)
        {

            // The stop sound plays once, on the frame the platform comes to rest, and
            // audioHasPlayed blocks repeats until movement resumes and the move sound restarts.
            if (deltaPosition == Vector3.zero)
            {
                if (!audioHasPlayed)
                {
                    stopAudio.Play();
                }
                moveAudio.Stop();
                audioHasPlayed = true;
            }
            else if (!moveAudio.isPlaying && audioHasPlayed)
            {
                moveAudio.Play();
                audioHasPlayed = false;
            }
        }
    }

    public override void UpdateDeltaPosition()
    {
        // While time is frozen, the previous deltaPosition is kept rather than recomputed.
        if (Time.timeScale > 0)
        {
            deltaPosition = platform.position - lastPosition;
            lastPosition = platform.position;
        }
    }

    public void RestartPath()
    {
        pathSequence.Restart();
    }

}
