/*
 * Loads each of the five stage prefabs and readies it with StandbyGame. It checks that every
 * target is on screen, that all have flipped in upright after 0.85 seconds, and that the moving
 * target goes out and comes back over two legs. Each hit leaves its target showing for a moment
 * and hides it within 0.15 seconds, and IsFinish turns true only after the fifth.
 */
using UnityEngine;
using Xunit;

public class StageTests
{
    // Seconds of one leg of each stage's moving target.
    static readonly float[] Legs = { 4f, 3.5f, 3f, 3f, 3f };

    [Fact]
    public void TargetsFlipInTheMovingTargetLoopsAndHitsFlipThemOut()
    {
        World.Start();
        for (int n = 0; n < 5; n++)
        {
            GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Stage_" + n));
            Stage stage = obj.GetComponent<Stage>();
            stage.StandbyGame();
            foreach (string strName in World.Targets)
            {
                Vector3 screen = World.ScreenOf(stage.transform.Find(strName));
                Assert.True(screen.x >= 0f && screen.x <= 1080f && screen.y >= 0f && screen.y <= 1920f, "Stage_" + n + " " + strName + " " + screen);
            }
            World.Run(0.85f);
            Transform move = stage.transform.Find("ObjTarget_M");
            for (int i = 0; i < 4; i++)
            {
                Vector3 euler = stage.transform.Find("ObjTarget_" + i).eulerAngles;
                Assert.True(euler.x == 0f && euler.y == 0f, "Stage_" + n + " ObjTarget_" + i + " " + euler);
            }
            // ObjTarget_M may turn about z as it moves, but never about x or y.
            Assert.Equal(Vector3.zero, move.eulerAngles - new Vector3(0f, 0f, move.eulerAngles.z));

            Vector3 start = move.localPosition;
            World.Run(Legs[n]);
            Vector3 end = move.localPosition;
            Assert.NotEqual(start, end);
            World.Run(Legs[n]);
            Vector3 back = move.localPosition - start;
            // Two legs bring it back to within 1 unit of its start on x and y.
            Assert.True(System.Math.Abs(back.x) < 1f && System.Math.Abs(back.y) < 1f, "Stage_" + n + " " + move.localPosition);

            foreach (string strName in World.Targets)
            {
                Assert.False(stage.IsFinish());
                stage.HitTarget(strName);
                // A hit target is still active right after HitTarget and gone 0.15 seconds later.
                Assert.True(stage.transform.Find(strName).gameObject.activeSelf);
                World.Run(0.15f);
                Assert.False(stage.transform.Find(strName).gameObject.activeSelf);
            }
            Assert.True(stage.IsFinish());
        }
    }
}
