/*
 * Checks, one rule at a time, the branches that the job tests rest on: how a stroke takes or
 * refuses points, when slowness fails a run, when Target and Start count, how the highscore list
 * handles a missing file and a track choice, which record the finish screen shows, and the menu's
 * name filter and quit. Each test loads a scene, sets the state or input it needs, and steps
 * frames through Game.
 */
using System;
using Crosstales.Games.LD36;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;
using GC = Crosstales.Games.LD36.GC;

/// <summary>The rules and branches that the jobs rest on, by the class that holds them.</summary>
public class DrawLineV2Rules
{
    [Fact]
    public void RepeatedPointIsSkippedAndLaterPointsAreSmoothed()
    {
        Load(1);
        // Input.Press(1) holds the drawing button, and each Point moves the pointer and runs a
        // frame. Repeating the last point adds no vertex, so three points give two.
        Input.Press(1);
        Point(1, 0);
        Point(1, 0);
        Point(3, 0);
        LineRenderer line = Find<LineRenderer>("Wheel");
        Assert.Equal(2, Find<DrawLineV2>("Wheel").VertexCount);
        Assert.Equal(1f, line.GetPosition(0).x, 4);
        Assert.Equal((1 + 3) * 0.75f, line.GetPosition(1).x, 4);
    }

    [Fact]
    public void RayOnTheBoundsEndsTheStroke()
    {
        Load(1);
        Input.Press(1);
        // A point at x 5 lies on the bounds, so the stroke ends before anything is added and the
        // mesh stays empty.
        Point(5, 0);
        Assert.Empty(Find<Polygon>("Wheel").Points);
        Assert.Empty(Find<MeshFilter>("Wheel").mesh.vertices);
        Assert.Empty(Find<MeshFilter>("Wheel").mesh.triangles);

        // After one point is added, touching the bounds ends the stroke, so the later point at x 2
        // is not added.
        Input.Press(1);
        Point(1, 0);
        Point(5, 0);
        Point(2, 0);
        Assert.Single(Find<Polygon>("Wheel").Points);
    }

    [Theory]
    [InlineData(false, 5)]
    [InlineData(true, 4)]
    public void CrossingEndsTheStrokeOnlyWhenChecked(bool check, int vertices)
    {
        Load(1);
        // With the self-crossing check on, the stroke stops at 4 vertices. With it off, all 5
        // points are kept.
        Find<DrawLineV2>("Wheel").checkSameLineCollisionOnSelfUpdate = check;
        Input.Press(1);
        Point(0, 0);
        Point(2, 0);
        Point(2, 2);
        Point(1, -1);
        Point(-2, 2);
        Assert.Equal(vertices, Find<DrawLineV2>("Wheel").VertexCount);
    }

    [Fact]
    public void InputIsReadOnlyInDrawWithTheDevicesButton()
    {
        Load(1);
        // On a desktop only button 1 draws, so button 0 adds nothing. On a handheld it is the
        // other way round.
        Input.Press(0);
        Point(1, 0);
        Assert.Equal(0, Find<DrawLineV2>("Wheel").VertexCount);
        SystemInfo.deviceType = DeviceType.Handheld;
        try
        {
            Input.Press(1);
            Point(1, 0);
            Assert.Equal(0, Find<DrawLineV2>("Wheel").VertexCount);
            Input.Press(0);
            Point(1, 0);
            Assert.Equal(1, Find<DrawLineV2>("Wheel").VertexCount);
        }
        finally
        {
            // deviceType is static, so it is put back in finally for the tests that follow.
            SystemInfo.deviceType = DeviceType.Desktop;
        }

        Load(1);
        // Outside Draw, no button adds points.
        Context.Data.State = State.Roll;
        Input.Press(1);
        Point(1, 0);
        Assert.Equal(0, Find<DrawLineV2>("Wheel").VertexCount);
    }

    [Fact]
    public void NewStrokeRestoresTheStartingShape()
    {
        Load(1);
        Program.DrawCircle(1, 2f, 12);
        Assert.Equal(12, Find<Polygon>("Wheel").Points.Count);
        // A new press throws away the 12-point circle and starts again from a 4-point shape, whose
        // mesh has 2 × 4 = 8 vertices.
        Input.Press(1);
        Point(1, 1);
        Assert.Equal(4, Find<Polygon>("Wheel").Points.Count);
        Assert.Equal(8, Find<MeshFilter>("Wheel").mesh.vertices.Length);
    }
}

public class FailControllerRules
{
    [Fact]
    public void NothingFailsInTheFirstSecondOfPlayAndSlownessMustLastOverTwoSeconds()
    {
        Load(1);
        // Play starts here with no motion. 2.9 s still falls within one grace second plus two
        // seconds of slowness, and 3.2 s is past it.
        Context.Data.State = State.Play;
        Run(2.9f);
        Assert.Equal(State.Play, Context.Data.State);
        Run(0.3f);
        Assert.Equal(State.Failed, Context.Data.State);
    }

    [Fact]
    public void CountStartsAgainOnAFasterFrameAndOutsideRollAndPlay()
    {
        Load(1);
        Find<GC>("GC").ConfirmDrawing();
        // Each 1.5 s of slowness is cut off, first by one frame moving at 1 m/s and then by a
        // frame spent in Prepare. Only the last 1.5 s plus 0.6 s, 2.1 s in all, passes the
        // two-second limit.
        Program.Roll(new Vector3(0, 0, 0), 1.5f);
        Program.Roll(new Vector3(1, 0, 0), Program.FrameTime);
        Program.Roll(new Vector3(0, 0, 0), 1.5f);
        Context.Data.State = State.Prepare;
        Frame();
        Context.Data.State = State.Roll;
        Program.Roll(new Vector3(0, 0, 0), 1.5f);
        Assert.Equal(State.Roll, Context.Data.State);
        Run(0.6f);
        Assert.Equal(State.Failed, Context.Data.State);
    }
}

public class FragDamageRules
{
    [Fact]
    public void TargetCountsOnlyInPlayAndStartOnlyInRoll()
    {
        Load(1);
        GameObject wheel = GameObject.Find("Wheel");
        // Target is ignored in Roll and Start is ignored in Play. SendMessage calls the handlers
        // directly, so no physics step is needed.
        Context.Data.State = State.Roll;
        wheel.SendMessage("OnTriggerEnter", GameObject.Find("Target").GetComponent<Collider>());
        Assert.Equal(State.Roll, Context.Data.State);
        Context.Data.State = State.Play;
        wheel.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Start")));
        Assert.Equal(State.Play, Context.Data.State);
    }
}

public class HighscoreRules
{
    [Fact]
    public void ListThatCannotBeHadShowsDashRows()
    {
        Load(0);
        // A file that does not exist makes the fetch fail, which fills all five rows with -.
        Find<Highscores>("Highscores").URL = new Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-such-list.txt")).AbsoluteUri;
        Run(0.2f);
        for (int i = 0; i < 5; i++)
            Assert.Equal("-", Text("Name" + i));
    }

    [Fact]
    public void FirstEntryBecomesTheRecordOfItsOwnTrack()
    {
        Context.Data.WR1Score = 0;
        Load(0);
        // Choosing Track3 sends the top entry to the WR3 fields and leaves WR1 at zero.
        Find<Highscores>("Highscores").Highscoretype = HighscoreType.Track3;
        Run(0.2f);
        Assert.Equal(1234567, Context.Data.WR3Score);
        Assert.Equal("Ada", Context.Data.WR3Name);
        Assert.Equal(0, Context.Data.WR1Score);
    }
}

public class GUIFinishRules
{
    [Theory]
    [InlineData(2, "2 s")]
    [InlineData(3, "3 s")]
    public void EachTrackShowsItsOwnRecord(int level, string record)
    {
        // Each level shows the record of its own track: 200000 as 2 s and 300000 as 3 s.
        Context.Data.WR1Score = 100000;
        Context.Data.WR2Score = 200000;
        Context.Data.WR3Score = 300000;
        Load(level);
        Context.Data.State = State.Finished;
        Frame();
        Assert.Equal(record, Text("WR"));
    }
}

public class MenuRules
{
    [Fact]
    public void NameThatTheFilterCatchesIsNeitherKeptNorSaved()
    {
        Load(0);
        Find<InputField>("UserName").text = "Ok";
        Find<GUIMainMenu>("Menu").UserNameChanged("Ok");
        // The filter rejects this name, so the warning shows and the last accepted name stays in
        // Context.Data and in PlayerPrefs.
        Find<InputField>("UserName").text = "Big SHIT";
        Find<GUIMainMenu>("Menu").UserNameChanged("Big SHIT");
        Assert.Equal("Invalid name!", Text("UserNameInvalid"));
        Assert.Equal("Ok", Context.Data.Username);
        Assert.Equal("Ok", PlayerPrefs.GetString("Username"));
    }

    [Fact]
    public void QuitDoesNothingInTheEditor()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // In the editor, Quit must not raise Application.quitting. isEditor and the handler are
        // reset in finally so that later tests see a normal player.
        Application.isEditor = true;
        try
        {
            Load(0);
            Find<GUIControl>("Menu").Quit();
        }
        finally
        {
            Application.isEditor = false;
            Application.quitting -= onQuit;
        }
        Assert.False(quit);
    }
}
