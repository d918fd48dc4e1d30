/*
 * Checks that achievement flags and the tries counter survive a save and a fresh boot, and that
 * Steam achievements are set only once Steam reports itself initialized. It also checks that
 * components reading these flags (gems, knight colliders, practice teleporters) follow them. The
 * single test runs in a fixed order: save, Engine.Reset and reboot, unlock, reload, tries
 * thresholds, scene components, then DeleteData. Each block depends on the flags left by the one
 * before it.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class SaveTests : Scene
{
    [Fact]
    public void J12_AchievementsAndSave()
    {
        Boot();
        var am = L.achievements;
        Assert.Equal(1, am.triesTotal);                          // fresh save: LoadData's default
        // These four flags are set by hand and saved through the intro area; none of them goes
        // through UnlockAchievement.
        am.triesTotal = 40; am.speakAnahel = true; am.checkpoint9 = true; am.gameCompleteHard = true;
        L.introArea.SaveData();

        // The save under persistentDataPath outlives Engine.Reset, so the second Boot reads the
        // values written just above.
        Engine.Reset();                                          // a restart
        Boot(2);
        am = L.achievements;
        Assert.Equal((40, true, true, true), (am.triesTotal, am.speakAnahel, am.checkpoint9, am.gameCompleteHard));
        // died1 is true after the reload although it was never set by hand.
        Assert.True(am.died1);

        am.UnlockAchievement("SpeakNeko");                       // Steam not initialized: only a log
        Assert.Contains(Debug.logs, l => l.message == "No Steam Manager Found, Loser...");
        SteamUserStats.GetAchievement("SpeakNeko", out bool got);
        Assert.False(got);

        // Once Steam is marked initialized, the unlock reaches SteamUserStats; a second call for
        // the same id must not store again.
        SteamManager.SetInitializedForTest(true);
        am.UnlockAchievement("SpeakNeko");
        am.UnlockAchievement("SpeakNeko");                       // set and stored once
        SteamUserStats.GetAchievement("SpeakNeko", out got);
        Assert.True(got);
        Assert.Equal(1, SteamUserStats.storeCalls);

        // GameCompleteHard and SpeakAnahel were never unlocked directly, so finding them set shows
        // that loading pushes saved flags to Steam.
        L.introArea.LoadData();                                  // re-sends every stored flag
        foreach (var id in new[] { "GameCompleteHard", "SpeakAnahel" })
        {
            SteamUserStats.GetAchievement(id, out got);
            Assert.True(got, id);
        }
        // One frame after triesTotal passes 100, died100, death_100 and death_1 are set, while
        // died1000 waits until the count reaches 1001.
        am.triesTotal = 101;
        Engine.RunFrames(1);
        Assert.True(am.died100);
        SteamUserStats.GetAchievement("death_100", out got);
        Assert.True(got);
        SteamUserStats.GetAchievement("death_1", out got);
        Assert.True(got);
        Assert.False(am.died1000);
        am.triesTotal = 1001;
        Engine.RunFrames(1);
        Assert.True(am.died1000);

        var g = new GameObject("Knights");
        var trigger = g.AddComponent<PlaymakerAchievementTrigger>();
        var gems = g.AddComponent<CompletionGems>();
        gems.gemNormal = new GameObject("Gem Normal");
        gems.gemHard = new GameObject("Gem Hard");
        var knights = g.AddComponent<KnightSelect>();
        knights.colliders = Enumerable.Range(0, 3).Select(i => Level.Box("Knight " + i, Vector3.zero, Vector3.one).GetComponent<Collider>()).ToArray();
        knights.colliders2 = new[] { Level.Box("Hard Knight", Vector3.zero, Vector3.one).GetComponent<Collider>() };
        // One frame lets the new components start; the gem and hard-knight asserts follow from the
        // gameCompleteHard flag loaded earlier.
        Engine.RunFrames(1);
        trigger.UnlockAchievement("KnightsRest");
        trigger.UnlockAchievement("UsedCustomMIDI");
        Assert.True(am.knightsRest && am.usedCustomMIDI);
        SteamUserStats.GetAchievement("UsedCustomMIDI", out got);
        Assert.True(got);
        Assert.False(gems.gemNormal.activeSelf);
        Assert.True(gems.gemHard.activeSelf);
        Assert.True(knights.colliders.All(c => c.enabled));
        Assert.False(knights.colliders2[0].enabled);

        var tele = new GameObject("Teleporters").AddComponent<PracticeTeleporterUnlock>();
        tele.teleporters = Enumerable.Range(0, 9).Select(i => new GameObject("Teleporter " + i)).ToArray();
        tele.numbers = Enumerable.Range(0, 9).Select(i => new GameObject("Number " + i)).ToArray();
        // With checkpoint2 set here and checkpoint9 loaded from the save, the respawn shows
        // exactly pairs 1 and 8.
        am.checkpoint2 = true;
        pm.Respawn();
        Assert.Equal(new[] { 1, 8 }, Enumerable.Range(0, 9).Where(i => tele.teleporters[i].activeSelf && tele.numbers[i].activeSelf).ToArray());

        trigger.DeleteData();                                    // the file goes and every flag resets
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, ES3.defaultFile)));
        Assert.Equal(1, am.triesTotal);
        Assert.False(am.gameCompleteHard || am.checkpoint9 || am.knightsRest);
        // After the delete, one frame and a respawn return the gem, the hard-knight collider and
        // the teleporters to their no-progress state.
        Engine.RunFrames(1);
        Assert.False(gems.gemHard.activeSelf);
        Assert.True(knights.colliders2[0].enabled);
        pm.Respawn();
        Assert.True(tele.teleporters.All(t => !t.activeSelf));
    }
}
