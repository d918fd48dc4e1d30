using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests : Scene
{
    [Fact]
    public void J05_Difficulty()
    {
        Boot();
        var g = new GameObject("Difficulty");
        var sw = g.AddComponent<DifficultySwitch>();
        var display = g.AddComponent<DifficultyDisplay>();
        display.difficultyDisplay = Enumerable.Range(0, 3).Select(i => new GameObject("Slot " + i)).ToArray();
        var enable = g.AddComponent<EnableOnDifficulty>();
        enable.practiceObjects = new[] { new GameObject("Practice Only") };
        enable.normalObjects = new[] { new GameObject("Normal Only") };
        var tip = g.AddComponent<Text_Tooltip_NoTrigger>();
        tip.tooltipText = "Default";
        tip.tooltipTextHard = "Hard";
        tip.clip = Level.Clip("Tip");
        tip.pitch = 1f; tip.offPitch = 0.5f;
        Engine.RunFrames(1);
        bool[] Slots() => display.difficultyDisplay.Select(d => d.activeSelf).ToArray();

        var seen = new System.Collections.Generic.List<GameManager.Difficulty>();
        for (int i = 0; i < 4; i++) { sw.SwitchDifficulty(); seen.Add(gm.difficulty); }
        Assert.Equal(new[] { GameManager.Difficulty.Hard, GameManager.Difficulty.Practice, GameManager.Difficulty.Normal, GameManager.Difficulty.Hard }, seen);
        Engine.RunFrames(1);
        Assert.Equal(new[] { false, true, false }, Slots());
        Assert.False(enable.practiceObjects[0].activeSelf);
        Assert.True(enable.normalObjects[0].activeSelf);
        tip.ToolTipOn();
        Assert.Equal("Hard", L.tooltip1.text);

        sw.SwitchDifficulty();                                 // Practice
        Engine.RunFrames(1);
        Assert.Equal(new[] { false, false, true }, Slots());
        Assert.True(enable.practiceObjects[0].activeSelf);
        Assert.False(enable.normalObjects[0].activeSelf);
        tip.ToolTipOn();
        Assert.Equal("Default", L.tooltip1.text);               // no Practice text: the default
        tip.ToolTipOff();
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);
        Assert.Equal(new[] { 1f, 1f, 0.5f }, Played("Tip").Select(p => p.pitch).OrderByDescending(p => p).ToArray());

        gm.difficulty = GameManager.Difficulty.Iron;
        Engine.RunFrames(1);
        Assert.Equal(new[] { false, false, false }, Slots());
        Assert.True(enable.normalObjects[0].activeSelf);
    }

    [Fact]
    public void J22_TooltipsAndHud()
    {
        Boot();
        var zone = Level.Box("Sign", new Vector3(5, 1, 0), new Vector3(2, 2, 2), true);
        var tip = zone.AddComponent<Text_Tooltip>();
        tip.tooltipText = "Read me";
        tip.clip = Level.Clip("Sign");
        tip.achievementName = "SpeakNeko";
        Engine.RunFrames(1);
        L.player.transform.position = new Vector3(5, 0, 0);
        Engine.RunFrames(2);
        Assert.Equal("Read me", L.tooltip1.text);
        Assert.Equal("Read me", L.tooltip2.text);
        Assert.Equal("Tooltip_Open", L.tooltipAnimator.currentState);
        Assert.Single(Played("Sign"));
        Assert.Contains(Debug.logs, l => l.message == "No Steam Manager Found, Loser...");
        L.player.transform.position = new Vector3(-5, 0, 0);
        Engine.RunFrames(2);
        Assert.Equal("", L.tooltip1.text);
        Assert.Equal("Tooltip_Close", L.tooltipAnimator.currentState);
        Assert.Equal(2, Played("Sign").Count);

        int history = L.tooltipAnimator.stateHistory.Count;
        L.ui.CloseToolTip();                                    // closes only after an open
        Assert.Equal(history, L.tooltipAnimator.stateHistory.Count);

        Assert.False(L.gameUI[0].activeSelf);                   // StartMenu: hidden
        gm.gameState = GameManager.GameState.InGame;
        Engine.RunFrames(1);
        Assert.True(L.gameUI.All(u => u.activeSelf));
        gm.gameState = GameManager.GameState.Loading;
        Engine.RunFrames(1);
        Assert.True(L.gameUI.All(u => !u.activeSelf));

        Input.SetKey(KeyCode.LeftAlt, true);
        Engine.RunFrames(1);
        Assert.Equal(0f, L.canvasGroup.alpha);
        pm._isPaused = true;                                    // paused: the canvas shows
        Engine.RunFrames(1);
        Assert.Equal(1f, L.canvasGroup.alpha);
        pm._isPaused = false;
        Engine.RunFrames(1);
        Input.SetKey(KeyCode.LeftAlt, false);
        Engine.RunFrames(1);
        Assert.Equal(1f, L.canvasGroup.alpha);
    }
}
