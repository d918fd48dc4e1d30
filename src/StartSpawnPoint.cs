/*
 * At start, registers this transform as the intro spawn and startSpawnGame as the game spawn, then
 * respawns the player.
 */
using UnityEngine;
using UnityEngine.Playables;

public class StartSpawnPoint : MonoBehaviour
{
    GameManager gm;

    public Transform startSpawnGame;

    void Start()
    {
        gm = GameManager.Instance;

        gm.playerManager.introSpawn = transform;
        gm.playerManager.gameSpawn = startSpawnGame;

        gm.playerManager.Respawn();
    }
}
