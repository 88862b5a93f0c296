/*
 * Builds one fly by hand on the canvas and follows it through its whole life: flight from its
 * start point, a rest on the stop sprite, flight again, then death, after which it keeps its place
 * and fades but does not move.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlyTests
{
    [Fact]
    public void AFlyFliesRestsFliesAgainAndDiesForGood()
    {
        World.Start();
        GameObject obj = new GameObject("Fly");
        obj.transform.SetParent(Scene.Canvas.transform);
        Image image = obj.AddComponent<Image>();
        PolygonCollider2D collider = obj.AddComponent<PolygonCollider2D>();
        ObjFly fly = obj.AddComponent<ObjFly>();
        fly.sprFlyStop = new Sprite { name = "stop" };
        fly.sprFlyDied = new[] { new Sprite { name = "died_stop" }, new Sprite { name = "died_fly" } };
        fly.sprFlyAni = new[] { new Sprite { name = "ani_0" }, new Sprite { name = "ani_1" }, new Sprite { name = "ani_2" } };

        fly.CreateFly(new Vector3(2f, 2f, 2f), 7);
        Assert.Equal("FLY_7", obj.name);
        Assert.Equal(1f, obj.transform.localScale.x);
        Vector3 start = obj.transform.position;
        // The start must be at x of plus or minus 605, or at x 0 with y 1025; the message shows
        // the actual position if it is neither.
        Assert.True(System.Math.Abs(start.x) == 605f || start.x == 0f && start.y == 1025f, start.ToString());

        World.Run(0.5f);
        Assert.NotEqual(start, obj.transform.position);
        Assert.Contains(image.sprite, fly.sprFlyAni);
        Assert.NotEqual(0f, obj.transform.eulerAngles.z);

        World.Run(5.6f);
        Assert.True(fly.isStop);
        Assert.Same(fly.sprFlyStop, image.sprite);
        // Advances one frame at a time, capped at 420 frames, and stops as soon as the rest is
        // over.
        for (int i = 0; i < 7 * 60 && fly.isStop; i++)
            Program.Step();
        Assert.False(fly.isStop);
        World.Run(0.2f);

        fly.FlyDied();
        Vector3 died = obj.transform.position;
        Assert.Same(fly.sprFlyDied[1], image.sprite);
        Assert.False(collider.enabled);
        // Death doubles the scale from the 1 that CreateFly set.
        Assert.Equal(2f, obj.transform.localScale.x);
        World.Run(12f);
        // Twelve seconds after death the alpha has settled at 0.5 and the position is exactly
        // where it died.
        Assert.Equal(0.5f, image.color.a, 3);
        Assert.Equal(died, obj.transform.position);
        Assert.Same(fly.sprFlyDied[1], image.sprite);
        Assert.False(fly.isAlive);
    }
}
