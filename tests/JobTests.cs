using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        // ExitEndsTheLoop leaves this false, and Main's loop would then read no line.
        Application.isPlaying = true;
        SceneManager.scenes = new System.Action[] { Program.Build };
        SceneManager.LoadScene(0);
        Run(1);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
        }
    }

    static T Find<T>() where T : Component => PlayerLoop.scene.Select(g => g.GetComponent<T>()).First(c => c != null);
    static LightMove[] Balls() => PlayerLoop.scene.Select(g => g.GetComponent<LightMove>()).Where(b => b != null).ToArray();
    /// <summary>
    /// Returns the ball parented to the launcher, or null when there is none. SingleOrDefault
    /// throws if there are two.
    /// </summary>
    static LightMove Held() => Balls().SingleOrDefault(b => b.transform.parent == Find<Launch>().transform);
    static Color Tint(Component c) => c.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f);

    static LightMove Ball(float x, float z, Vector3 speed, Color color)
    {
        // The copy joins the scene with started false, so its Start runs on the next frame.
        // Position, speed and color are set after copying the prefab's fields.
        var ball = Object.Instantiate(Find<Launch>().LightPrefab).GetComponent<LightMove>();
        ball.transform.position = new Vector3(x, 0, z);
        ball.Speed = speed;
        ball.LightColor = color;
        return ball;
    }

    /// <summary>
    /// Returns everything Main wrote to the console while it read its lines from input.
    /// </summary>
    static string Play(string input)
    {
        var output = new StringWriter();
        System.Console.SetIn(new StringReader(input));
        System.Console.SetOut(output);
        Program.Main();
        return output.ToString();
    }

    [Fact]
    public void AimTurnsTowardMouseAndHoldsWhileAimPointIsOffScreen()
    {
        var launcher = Find<Launch>().transform;
        // Through the camera, screen (690, 540) is world x -5, z 0, which is (-5, 0, 7) from the
        // launcher at z -7. Screen (960, 0) is world z -10, behind the launcher, and the aim is
        // expected to stay where it was.
        Input.mousePosition = new Vector3(690, 540, 0);
        Run(1);
        Near(Vector3.Normalize(new Vector3(-5, 0, 7)), launcher.forward);
        Input.mousePosition = new Vector3(960, 0, 0);
        Run(1);
        Near(Vector3.Normalize(new Vector3(-5, 0, 7)), launcher.forward);
    }

    [Fact]
    public void ClickFiresHeldBallOnceAndReloadsAfterTwoAndAHalfSeconds()
    {
        var launch = Find<Launch>();
        var ball = Held();
        // Screen (1230, 432) is world x 5, z -2, so the shot runs along (1, 0, 1) from the
        // launcher.
        Input.mousePosition = new Vector3(1230, 432, 0);
        Input.Click();
        Run(1);
        Assert.Null(ball.transform.parent);
        Assert.True(ball.GetComponent<TrailRenderer>().enabled);
        Near(launch.Speed * Vector3.Normalize(new Vector3(1, 0, 1)), ball.Speed);
        var position = ball.transform.position;
        Input.Click();
        Run(1);
        Near(position + ball.Speed, ball.transform.position);
        // Counted from the firing frame, the ball is present after 89 frames and gone after 90.
        // The ball count is still 5 after 149 frames and 4 after 151.
        Run(87);
        Assert.Contains(ball.gameObject, PlayerLoop.scene);
        Run(1);
        Assert.DoesNotContain(ball.gameObject, PlayerLoop.scene);
        Run(59);
        Assert.Equal(5, Program.database.ballnumber);
        Run(2);
        Assert.Equal(4, Program.database.ballnumber);
        Near(Vector3.zero, Held().Speed);
        Assert.False(Held().GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void RefractingSurfaceBendsBallBySnellsLawKeepingSpeed()
    {
        // The ball travels 30 degrees off the z axis (sine 0.5) into the index 1.5 surface at x
        // -5. Snell's law gives a sine of 0.5 / 1.5 = 1/3 after crossing, at the same speed 0.3.
        // The second ball meets the 4-degree surface along its normal and should pass unbent.
        var ball = Ball(-5, -0.5f, 0.3f * new Vector3(0.5f, 0, Mathf.Sqrt(0.75f)), Color.white);
        var tilted = Program.Surface<Refract>(5, 0, 4, 4, 10);
        tilted.refract_index = 1.5f;
        var straight = Ball(5, -0.5f, 0.3f * tilted.transform.forward, Color.white);
        Run(3);
        Near(0.3f * tilted.transform.forward, straight.Speed);
        var angle = Mathf.Asin(0.5f / 1.5f);
        Near(0.3f * new Vector3(System.MathF.Sin(angle), 0, System.MathF.Cos(angle)), ball.Speed);
    }

    [Fact]
    public void MirrorBouncesAtEqualAngleKeepingSpeedFromEitherSide()
    {
        var front = Ball(6, -7, new Vector3(0.3f, 0, 0), Color.white);
        var back = Ball(10, -7, new Vector3(-0.3f, 0, 0), Color.white);
        Run(10);
        Near(new Vector3(0, 0, 0.3f), front.Speed);
        // 0.1 * sqrt(2) is where the mirror's front face, half its 0.2 thickness off centre and
        // tilted 45 degrees, crosses z = -7.
        Assert.Equal(8 - 0.1f * Mathf.Sqrt(2) - 0.01f, front.transform.position.x, 3);
        Near(new Vector3(0, 0, -0.3f), back.Speed);
    }

    [Fact]
    public void DiffuseWallScattersDimmedBallsOnTheHitSideAndTooDimBallsNone()
    {
        // One ball comes from each side of the diffuse wall at x -8, and Skip(1) below drops the
        // ball already in the scene. With DiffuseLightMax 3, the two hits should spawn 6 balls. A
        // product of x speed and x + 8 of zero or more means a ball moves away from the wall on
        // the side it came from.
        var before = Balls().Append(Ball(-6, -7, new Vector3(-0.3f, 0, 0), Color.white)).Append(Ball(-10, -7, new Vector3(0.3f, 0, 0), Color.white));
        Run(8);
        var spawned = Balls().Except(before).ToArray();
        Assert.Equal(2 * Find<Diffuse>().DiffuseLightMax, spawned.Length);
        Assert.All(before.Skip(1), b => Near(Vector3.zero, b.Speed));
        foreach (var b in spawned)
        {
            Assert.Equal(1 / 1.2f, b.LightColor.g, 3);
            Assert.Equal(0.3f, b.Speed.magnitude, 3);
            Assert.True(b.Speed.x * (b.transform.position.x + 8) >= 0);
        }
        Run(90);
        Assert.Empty(Balls().Intersect(spawned));
        // A grey ball at 0.05 per channel is expected to spawn nothing.
        Ball(-6, -7, new Vector3(-0.3f, 0, 0), new Color(0.05f, 0.05f, 0.05f));
        before = Balls();
        Run(8);
        Assert.Empty(Balls().Except(before));
    }

    [Fact]
    public void AbsorberScoresRedChannelHidesBallAndTintsTowardWhite()
    {
        // The ball starts 1 unit short of the absorber face at z 7.9 (wall at 8, 0.2 thick) and
        // moves 0.3 per frame. The expected tint red, 0.2 + 0.8 * 50 / 300 ≈ 0.333, is a lerp from
        // the absorber's 0.2 toward 1 by score over target.
        var ball = Ball(0, 6.9f, new Vector3(0, 0, 0.3f), new Color(0.5f, 0.5f, 0.5f));
        Run(5);
        Assert.Equal(50, Program.database.totalscore);
        Near(Vector3.zero, ball.Speed);
        Assert.Equal(0, Tint(ball).a);
        Assert.Equal(0.5f, ball.GetComponent<TrailRenderer>().material.GetColor("_TintColor").r);
        Assert.Equal(0.2f + 0.8f * 50 / 300, Tint(Find<Absorb>()).r, 3);
    }

    [Fact]
    public void HudReadsEveryFrameAndLastBallEndsInWinOrFail()
    {
        Assert.Equal("Score:0 LightBall:5 TargetScore:300", Program.Hud());
        Program.database.ballnumber = 1;
        Program.database.targetScore = 100;
        // Screen (960, 972) is world x 0, z 8, straight at the absorber. With one ball and a
        // target of 100, the shot should end in Win.
        Program.Shoot(960, 972);
        Assert.Equal("Score:100 LightBall:0 TargetScore:100", Program.Hud());
        Assert.True(Program.database.WinUI.activeSelf && !Program.database.FailUI.activeSelf);
        Assert.Null(Held());
        SceneManager.LoadScene(0);
        Program.database.ballnumber = 1;
        // The diagonal shot is expected to score nothing, so the last ball gives Fail.
        Program.Shoot(1230, 432);
        Assert.True(Program.database.FailUI.activeSelf && !Program.database.WinUI.activeSelf);
        Assert.Null(Held());
    }

    [Fact]
    public void RestartOnEndScreenBuildsSceneZeroAnew()
    {
        // Three shots at the absorber reach the target of 300, so the output should end with Win.
        // Restart then rebuilds the scene, and Run(1) starts its behaviours.
        Assert.EndsWith("Win" + System.Environment.NewLine, Play("960 972\n960 972\n960 972\nrestart\n"));
        Run(1);
        Assert.Equal("Score:0 LightBall:5 TargetScore:300", Program.Hud());
        Assert.False(Program.database.WinUI.activeSelf || Program.database.isWin);
        Assert.NotNull(Held());
    }

    [Fact]
    public void ExitEndsTheLoop()
    {
        // exit comes first, so nothing is expected to print and the shot line goes unread.
        Assert.Equal("", Play("exit\n960 972\n"));
        Assert.False(Application.isPlaying);
    }
}
