/*
 * Walks the player onto checkpoints by setting its position and running frames, then checks spawn
 * point, animator state, sound, saved achievement, UI number and flame count. Difficulty decides
 * the attempts left: -1 on Normal, 3 on Hard, 0 on Iron. Each respawn on Hard costs one attempt,
 * and the next respawn with none left falls back to the start. A cheat component and direct calls
 * then move the current checkpoint by object, by list index and back to the start area.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CheckpointTests : Scene
{
    /// <summary>
    /// Builds a checkpoint box one unit above at, with an Animator, a particle system and three
    /// flame children. Each flame is checked later through activeSelf.
    /// </summary>
    CheckPointScript MakeCheckpoint(int index, Vector3 at, int area)
    {
        var g = Level.Box("Checkpoint " + index, at + Vector3.up, new Vector3(4, 2, 2), true);
        g.AddComponent<Animator>();
        var c = g.AddComponent<CheckPointScript>();
        c.checkpointIndex = index;
        c.areaIndex = area;
        c.particles = Level.Make("Particles", g.transform).AddComponent<ParticleSystem>();
        c.flames = Enumerable.Range(0, 3).Select(i => Level.Make("Flame", g.transform)).ToArray();
        return c;
    }

    [Fact]
    public void J08_Checkpoints()
    {
        Boot(5);
        gm.StartGame();
        var second = MakeCheckpoint(2, new Vector3(10, 0, 26), 1);
        var ui = new GameObject("Checkpoint UI").AddComponent<CheckpointUI>();
        ui.numberText = new GameObject("Number").AddComponent<TMPro.TextMeshProUGUI>();
        // Two frames let the touch at z 26 register before the many checks that follow.
        L.player.transform.position = new Vector3(0, 0, 26);   // walk-in point of checkpoint 1
        Engine.RunFrames(2);
        var first = L.checkpointScript;
        Assert.Same(first, pm.currentCheckpoint);
        Assert.Equal(1, pm.checkpointIndex);
        Assert.Equal(first.spawnPoint.position, pm.spawnPoint);
        Assert.Equal("On_Start", L.checkpointAnimator.currentState);
        Assert.Single(Played("Checkpoint"));
        Assert.Equal(-1, pm.checkPointAttempts);               // Normal: unlimited
        Assert.True(L.achievements.checkpoint1);
        // The save is read with default false, so the check fails if nothing was written under
        // Check1.
        Assert.True(ES3.Load("Check1", false));
        Assert.Equal("1", ui.numberText.text);
        Assert.True(first.particles.isPlaying);
        Assert.True(first.flames.All(f => f.activeSelf));

        // Stepping away and back onto the same checkpoint must not replay the sound.
        L.player.transform.position = new Vector3(0, 0, 20);
        Engine.RunFrames(2);
        L.player.transform.position = new Vector3(0, 0, 26);   // touching it again changes nothing
        Engine.RunFrames(2);
        Assert.Single(Played("Checkpoint"));

        // On Hard, reaching checkpoint 2 sets 3 attempts, switches checkpoint 1 off and records
        // area 1 as the last checkpoint area.
        gm.difficulty = GameManager.Difficulty.Hard;
        L.player.transform.position = new Vector3(10, 0, 26);
        Engine.RunFrames(2);
        Assert.Equal("Off_Idle", L.checkpointAnimator.currentState);
        Assert.False(first.active);
        Assert.Equal(2, pm.checkpointIndex);
        Assert.Equal(3, pm.checkPointAttempts);
        Assert.Equal(1, gm.lastCheckpointArea);
        Assert.False(first.particles.isPlaying);
        // Each death and respawn costs one attempt and puts out one flame, going 2, 1, 0. The
        // player returns near checkpoint 2 each time.
        for (int expected = 2; expected >= 0; expected--)
        {
            pm.KillPlayerRagdoll(); pm.Respawn(); Engine.RunFrames(1);
            Assert.Equal(expected, pm.checkPointAttempts);
            Near(second.transform.position, L.player.transform.position, 0.3f);
            Assert.Equal(expected, second.flames.Count(f => f.activeSelf));
        }
        pm.KillPlayerRagdoll(); pm.Respawn(); Engine.RunFrames(1);
        Assert.Null(pm.currentCheckpoint);                     // the fourth goes back to the start
        Near(L.gameSpawn.transform.position, L.player.transform.position, 0.05f);
        Assert.Equal("0", ui.numberText.text);

        // Setting a checkpoint on Iron gives 0 attempts, so the very next respawn clears it.
        gm.difficulty = GameManager.Difficulty.Iron;
        pm.SetNewCheckpoint(first);
        Assert.Equal(0, pm.checkPointAttempts);
        pm.Respawn();                                          // the first death on Iron resets
        Assert.Null(pm.currentCheckpoint);

        // With cheatOn, one frame hands the cheat's array to the player as checkpointList. Each
        // Alpha0 press then steps to the next entry.
        var cheat = new GameObject("Cheat").AddComponent<CheckpointCheat>();
        cheat.checkpoints = new[] { first, second };
        cheat.cheatOn = true;
        Engine.RunFrames(1);
        Assert.Same(cheat.checkpoints, pm.checkpointList);
        Press(KeyCode.Alpha0);
        Assert.Same(first, pm.currentCheckpoint);
        Assert.Equal(1, gm.currentArea);
        Engine.RunFrames(1);
        Press(KeyCode.Alpha0);
        Engine.RunFrames(1);
        Press(KeyCode.Alpha0);                                 // past the end: back to the first
        Assert.Same(first, pm.currentCheckpoint);
        Assert.Equal(0, cheat.index);

        // The int overload picks by position in checkpointList, which is { first, second }, so 1
        // gives second.
        pm.SetNewCheckpoint(1);
        Assert.Same(second, pm.currentCheckpoint);
        pm.ResetToStartArea();
        Assert.Null(pm.currentCheckpoint);
        Assert.Equal(L.introSpawn.transform.position, pm.spawnPoint);
        gm.gameState = GameManager.GameState.Ending;           // not in Ending
        L.player.transform.position = new Vector3(0, 0, 26);
        Engine.RunFrames(2);
        Assert.Null(pm.currentCheckpoint);
    }
}
