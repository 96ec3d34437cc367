/*
 * Plays whole jobs of the game end to end, from the menu and the saved name through drawing,
 * rolling, finishing and failing to the highscore list. Each test loads a scene by build index
 * through Game, steps single frames or seconds of simulated time, and reads results from
 * Context.Data, named objects and UI text. Context.Data and PlayerPrefs outlive a scene load, so a
 * test can set values before Load or read what an earlier load saved. Game.cs turns off parallel
 * test runs because every test shares this state.
 */
using System;
using System.IO;
using System.Linq;
using Crosstales.Games.LD36;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions.GameObject;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;
using GC = Crosstales.Games.LD36.GC;

/// <summary>One test a job of the game, as the example's scenes join its classes.</summary>
public class JobTests
{
    /// <summary>
    /// Runs the program's own entry point with the console captured, and expects it to print that
    /// the Finished target was reached, set Quit and end back on build index 0.
    /// </summary>
    [Fact]
    public void ExampleRunPlaysToFinished()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            // Restored in finally so that a throwing Main does not leave later tests writing into
            // the captured buffer.
            Console.SetOut(console);
        }
        Assert.Contains("Target reached: Finished", output.ToString());
        Assert.True(Program.Quit);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayerNameIsKeptAndShownAtTheNextStart()
    {
        // Typing is modelled as setting the field's text and then calling UserNameChanged. An
        // empty UserNameInvalid text means the name was accepted and kept both in Context.Data and
        // in PlayerPrefs.
        Load(0);
        Find<InputField>("UserName").text = "Wheeler";
        Find<GUIMainMenu>("Menu").UserNameChanged("Wheeler");
        Assert.Equal("", Text("UserNameInvalid"));
        Assert.Equal("Wheeler", Context.Data.Username);
        Assert.Equal("Wheeler", PlayerPrefs.GetString("Username"));

        // Loading the menu again builds a fresh field, which must be filled from the saved name.
        Load(0);
        Assert.Equal("Wheeler", Find<InputField>("UserName").text);
    }

    [Fact]
    public void MenuScreensComeInAndGoOut()
    {
        Load(0);
        GUIMainMenu menu = Find<GUIMainMenu>("Menu");
        // The two arrays are parallel: the transition at index i drives the screen at index i, so
        // they must keep the same order and length.
        Action<bool>[] transitions = { b => menu.TransitionMenuScreen(b), b => menu.TransitionTutorialScreen(b), b => menu.TransitionHighscoreScreen(b),
            b => menu.TransitionCreditsScreen(b), b => menu.TransitionQuitScreen(b), b => menu.TransitionStageScreen(b) };
        TransitionGameObjectBase[] screens = { menu.MenuScreen, menu.TutorialScreen, menu.HighscoreScreen, menu.CreditsScreen, menu.QuitScreen, menu.StageScreen };
        for (int i = 0; i < screens.Length; i++)
        {
            transitions[i](false);
            Assert.False(screens[i].gameObject.activeSelf);
            transitions[i](true);
            Assert.True(screens[i].gameObject.activeSelf);
        }
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        Load(0);
        // Each button is paired with the build index it should load. The control sits on Menu in
        // scene 0 and on GC in the levels, so the lookup follows the active scene. For example,
        // Level01 pressed from scene 0 gives 1, and Level02 is then pressed from scene 1 and gives
        // 2.
        Action<GUIControl>[] buttons = { c => c.Level01(), c => c.Level02(), c => c.Level03(), c => c.MainMenu() };
        int[] indices = { 1, 2, 3, 0 };
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i](Find<GUIControl>(SceneManager.GetActiveScene().buildIndex == 0 ? "Menu" : "GC"));
            Assert.Equal(indices[i], SceneManager.GetActiveScene().buildIndex);
        }

        Load(2);
        // Reload after a failed run must stay on the same level and put the state back to Draw.
        Context.Data.State = State.Failed;
        Find<GUIControl>("GC").Reload();
        Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(State.Draw, Context.Data.State);

        // Quit is observed through Application.quitting, and the handler is removed straight after
        // so it cannot outlive this test.
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Find<GUIControl>("GC").Quit();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void DrawingMakesTheWheelAndTheTimerConfirmsIt()
    {
        Load(1);
        Assert.True(Active("DrawCanvas"));
        // The draw timer counts down in whole seconds from 30, so 5 simulated seconds leave 25.
        Assert.Equal("30", Text("DrawTime"));
        Run(5f);
        Assert.Equal("25", Text("DrawTime"));
        // A 24-point circle of radius 2 gives a front and a back copy of each point, 48 vertices
        // in all. The triangles read as two faces of 24 - 2 = 22 each plus 2 × 24 = 48 round the
        // side, times 3 indices. The collider must hold the same mesh object.
        Program.DrawCircle(1, 2f, 24);
        Mesh mesh = Find<MeshFilter>("Wheel").mesh;
        Assert.Equal(24, Find<DrawLineV2>("Wheel").VertexCount);
        Assert.Equal(48, mesh.vertices.Length);
        Assert.Equal((22 + 22 + 48) * 3, mesh.triangles.Length);
        Assert.Equal(2f, mesh.vertices.Max(v => v.x), 3);
        Assert.Same(mesh, Find<MeshCollider>("Wheel").sharedMesh);

        // Running out the rest of DrawTime confirms the drawing by itself and moves the state on
        // to Roll.
        Run(Constants.DrawTime - 5f);
        Assert.Equal(State.Roll, Context.Data.State);
        Assert.False(Active("DrawCanvas"));
    }

    [Fact]
    public void RunGoesThroughRollPrepareAndPlay()
    {
        Load(1);
        Program.DrawCircle(1, 2f, 12);
        // Confirming removes the Bounds object and frees the wheel to move under physics.
        Find<GC>("GC").ConfirmDrawing();
        Frame();
        Assert.Null(GameObject.Find("Bounds"));
        Assert.False(Find<Rigidbody>("Wheel").isKinematic);
        Assert.True(Active("RollCanvas"));

        // Touching Start while rolling moves the state to Prepare, whose countdown starts at 3
        // with its sound.
        GameObject.Find("Wheel").SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Start")));
        Frame();
        Assert.Equal(State.Prepare, Context.Data.State);
        Assert.Equal("3", Text("PrepareTime"));
        Assert.True(Find<AudioSource>("GUIPrepare").isPlaying);
        // The sound is stopped by hand and the whole PrepareTime is then run with no motion, to
        // show that the countdown does not start the sound again.
        Find<AudioSource>("GUIPrepare").Stop();
        Program.Roll(new Vector3(0, 0, 0), Constants.PrepareTime);
        Assert.False(Find<AudioSource>("GUIPrepare").isPlaying);

        // Two seconds at 10 m/s in Play give a playtime near 2 and a speed of 10 × 3.6 = 36.0
        // km/h.
        Program.Roll(new Vector3(10, 0, 0), 2f);
        Assert.Equal(State.Play, Context.Data.State);
        Assert.InRange(Context.Data.Playtime, 1.9f, 2.1f);
        Assert.Equal("36.0 km/h", Text("Speed"));
        Assert.True(Find<AudioSource>("GUIPlay").isPlaying);

        Context.Data.State = State.Finished;
        Frame();
        Assert.False(Find<AudioSource>("GUIPlay").isPlaying);
    }

    [Fact]
    public void FinishShowsTheRunAfterASecond()
    {
        Load(1);
        // The expected text is 12.34567 s, so a score is shown divided by 100000.
        Context.Data.WR1Score = 1234567;
        Context.Data.State = State.Play;
        // Reload throws away this first second of rolling. The distance checked below therefore
        // comes only from the second roll: 2 s at 5 m/s is about 10 m, an average of 18.0 km/h.
        Program.Roll(new Vector3(5, 0, 0), 1f);
        Find<GUIControl>("GC").Reload();
        Frame();
        Context.Data.State = State.Play;
        Program.Roll(new Vector3(5, 0, 0), 2f);
        // Entering the Target trigger in Play finishes the run at once. The rockets and the sound
        // start now, while the finish canvas waits a second.
        GameObject.Find("Wheel").SendMessage("OnTriggerEnter", GameObject.Find("Target").GetComponent<Collider>());
        Frame();
        Assert.Equal(State.Finished, Context.Data.State);
        Assert.True(Active("Rockets"));
        Assert.False(Active("FinishCanvas"));
        Assert.True(Find<AudioSource>("GUIFinish").isPlaying);

        Run(1f);
        Assert.True(Active("FinishCanvas"));
        Assert.Equal(Context.Data.Playtime.ToString("0.000 s"), Text("FinishTime"));
        Assert.InRange(Context.Data.DistanceTravelled, 9.9f, 10.2f);
        Assert.Equal(Context.Data.DistanceTravelled.ToString("0.0 m"), Text("Travelled"));
        Assert.Equal("18.0 km/h", Text("AvgSpeed"));
        Assert.Equal("12.34567 s", Text("WR"));
    }

    [Fact]
    public void PlayerTouchingAKillColliderFails()
    {
        Load(1);
        // The kill collider is on Abyss, so the message goes to it, with the wheel as the other
        // side.
        GameObject.Find("Abyss").SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Wheel")));
        Frame();
        Assert.Equal(State.Failed, Context.Data.State);
        Assert.True(Active("FailCanvas"));
        Assert.True(Find<AudioSource>("GUIFail").isPlaying);
        Find<AudioSource>("GUIFail").Stop();
        Frame();
        Assert.False(Find<AudioSource>("GUIFail").isPlaying);
    }

    [Fact]
    public void HighscoresFillFromTheLeaderboard()
    {
        string list = Path.GetTempFileName();
        // Each line is a name and a score split by '|'. The expected rows show that text after ';'
        // in a name is dropped and that 1500000 shows as 15.
        File.WriteAllText(list, "Ada|1234567\nBob;x|1500000\nAda|2000000\n");
        // Username and Playtime match the top entry, so that row is drawn bold and red as the
        // player's own run, while the other Ada row is only green.
        Context.Data.Username = "Ada";
        Context.Data.Playtime = 12.34567f;
        Load(0);
        Find<Highscores>("Highscores").URL = new Uri(list).AbsoluteUri;
        // The first row reads Fetching... until the fetch ends, and rows past the end of the list
        // read -.
        Assert.Equal("Fetching...", Text("Name0"));

        Run(0.2f);
        Assert.Equal("<b><color=#ff0000ff>Ada</color></b>", Text("Name0"));
        Assert.Equal("<b><color=#ff0000ff>12.34567</color></b>", Text("Score0"));
        Assert.Equal("Bob", Text("Name1"));
        Assert.Equal("15", Text("Score1"));
        Assert.Equal("<color=#00ff00ff>Ada</color>", Text("Name2"));
        Assert.Equal("-", Text("Name3"));
        Assert.Equal(1234567, Context.Data.WR1Score);
        Assert.Equal("Ada", Context.Data.WR1Name);

        // Rewriting the file and waiting 5 s shows that the list is fetched again and that old
        // rows are cleared.
        File.WriteAllText(list, "Cy|100000\n");
        Run(5f);
        Assert.Equal("Cy", Text("Name0"));
        Assert.Equal("-", Text("Name1"));
    }

    [Fact]
    public void DebugOverlayShowsTheRun()
    {
        Load(1);
        GameObject.Find("Wheel").transform.position = new Vector3(3, -6, 0);
        // The labels are derived from these values: 5 m/s is 18.0 km/h, and 20 m in 4 s is also an
        // average of 5 m/s.
        Context.Data.DistanceTravelled = 20;
        Context.Data.CurrentSpeed = 5;
        Context.Data.Playtime = 4;
        Frame();
        string[] labels = GUI.drawn.Where(l => l.Item2 != null).Select(l => l.Item2).ToArray();
        Assert.Contains("Version: " + Constants.GAME_VERSION, labels);
        Assert.Contains("Distance to start: 2.0m", labels);
        Assert.Contains("Total distance: 20.0m", labels);
        Assert.Contains("Speed: 18.0km/h", labels);
        Assert.Contains("Avg. speed: 18.0km/h", labels);
        // The logo is the only entry drawn with an image. It is expected in the bottom right
        // corner of an 800 by 600 screen, with an 8 pixel margin.
        Rect logo = GUI.drawn.Single(l => l.Item3 != null).Item1;
        Assert.Equal(new Rect(800 - 64 - 8, 600 - 32 - 8, 64, 32), logo);
    }

    [Fact]
    public void ObjectsAreActiveOnlyInTheirState()
    {
        Load(1);
        Assert.True(Active("HintArrow"));
        Assert.False(Active("Flag"));
        Context.Data.State = State.Play;
        Frame();
        Assert.False(Active("HintArrow"));
        Assert.True(Active("Flag"));
    }

    [Fact]
    public void MultiplayerStrokeIsRecordedOnce()
    {
        // In scene 4, one stroke fills every position list of the network player and the wheel
        // polygon with its 12 points, and hides the line renderer.
        Load(4);
        Program.DrawCircle(0, 1f, 12);
        NetworkPlayer player = Find<NetworkPlayer>("NetworkPlayer");
        Assert.True(player.Drawed);
        Assert.Equal(12, player.Positions.Count);
        Assert.Equal(12, player.Positionsv2.Count);
        Assert.Equal(new[] { 12, 12 }, new[] { player.posx.Count, player.posy.Count });
        Assert.Equal(12, Find<Polygon>("Wheel").Points.Count);
        Assert.False(Find<LineRenderer>("Wheel").enabled);

        // A second stroke leaves the recorded positions at 12, so only the first drawing is kept,
        // and confirming still frees the wheel.
        Program.DrawCircle(0, 2f, 12);
        Assert.Equal(12, player.Positions.Count);
        Find<GC>("GC").ConfirmDrawing();
        Frame();
        Assert.False(Find<Rigidbody>("Wheel").isKinematic);
    }

    [Fact]
    public void LookAtFacesItsTarget()
    {
        Load(1);
        Frame();
        // The target's position is used as the direction, so the expectation holds for a spotlight
        // at the origin.
        Vector3 toTarget = GameObject.Find("Target").transform.position;
        Assert.Equal(toTarget * (1 / toTarget.magnitude), Find<Transform>("Spotlight").forward);
    }

    [Fact]
    public void CollisionsOutsideRollSendDamage()
    {
        Load(1);
        GameObject other = new GameObject("Rock");
        Damageable rock = other.AddComponent<Damageable>();
        // In Draw, a collision sends Damage with amount 1 to the other object, while Start does
        // nothing outside Roll.
        GameObject.Find("Wheel").SendMessage("OnCollisionEnter", new Collision(other));
        GameObject.Find("Wheel").SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Start")));
        Assert.Equal(1f, rock.Received);
        Assert.Equal(State.Draw, Context.Data.State);
    }

    class Damageable : MonoBehaviour
    {
        public float Received;

        /// <summary>
        /// Reached only through a message sent by name, so renaming it would leave Received at 0.
        /// </summary>
        void Damage(float amount)
        {
            Received += amount;
        }
    }
}
