using UnityEngine;
using Xunit;

public class CoreTests : Scene
{
    [Fact]
    public void J09_Areas()
    {
        Boot();
        var a = L.areas;
        gm.LoadArea(1);                       // the current area (0) stays on
        Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(a, x => x.activeSelf));
        Assert.Equal(1, gm.currentArea);

        gm.LoadArea(7);                       // out of range: nothing changes
        Assert.Equal(1, gm.currentArea);
        Assert.True(a[1].activeSelf);

        a[3].SetActive(true);
        gm.LoadArea(2);                       // every area but the current one goes off
        Assert.Equal(new[] { false, true, true, false }, System.Array.ConvertAll(a, x => x.activeSelf));
        Assert.Equal(2, gm.currentArea);

        gm.LoadArea(-1);
        Assert.Equal(new[] { true, false, true, false }, System.Array.ConvertAll(a, x => x.activeSelf));
        Assert.Equal(2, gm.currentArea);

        gm.LoadAreaHard(1);                   // all off first, then the target
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(a, x => x.activeSelf));
        Assert.Equal(1, gm.currentArea);

        gm.lastCheckpointArea = 0;
        pm.Respawn();                         // loads the last checkpoint's area
        Assert.Equal(0, gm.currentArea);
        pm.Respawn(3);                        // loads that area hard
        Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(a, x => x.activeSelf));
    }
}
