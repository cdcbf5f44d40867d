/*
 * Tests each job through the example's Player. Each test starts from a freshly loaded Main scene
 * and plays command lines with Play, which fails on any line that is not understood. It then
 * checks objects found by name, UIManager's statics or the camera's AudioSource. Console output is
 * captured so that tests can look for lines the stubs print, such as an unknown scene or an opened
 * link. Time moves only through commands: wait N plays 60 frames per second, and each click plays
 * two frames, the press and the lift.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scene and the scripts' statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the example's scene and commands, then the rules the jobs rest on.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Set before Start, so anything printed while the scene is built is captured too.
        Console.SetOut(output);
        Player.Start();
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            // The command line is the assertion message, so a failing check names its line.
            Assert.True(Player.Command(line), line);
        }
    }

    static Transform Of(string name) => Player.Find(name).transform;

    /// <summary>
    /// Goes through Camera.main, which needs the camera to keep its MainCamera tag and stay active
    /// in the hierarchy.
    /// </summary>
    static AudioSource Audio => Camera.main.GetComponent<AudioSource>();

    [Fact]
    public void SplashShowsForItsSecondsThenHidesOrATouchSkipsIt()
    {
        Play("wait 1");
        Assert.True(Player.Find("Splash").activeSelf);
        Play("wait 3");
        Assert.False(Player.Find("Splash").activeSelf);
        // Reloading Main gives a new Splash object, so the touch is checked against a splash that
        // has not timed out.
        Player.Start();
        Play("touch 10 10");
        Assert.False(Player.Find("Splash").activeSelf);
    }

    [Fact]
    public void BackShowsTheExitPanelThenQuits()
    {
        Play("back");
        Assert.True(Player.Find("ExitPanel").activeSelf);
        Assert.False(Application.quitting);
        Play("back");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void SwipeOrbitsPinchZoomsAndNoFingerOrbitsByItself()
    {
        Play("touch 100 100", "touch 130 100");
        // The second frame moves the finger by (30, 0); the pivot's yaw is expected to follow it
        // one degree per unit.
        Assert.Equal(30, Of("Pivot").eulerAngles.y, 3);
        // The first pinch frame always zooms in, then a wider pinch zooms in again.
        Play("touch 100 100 200 100", "touch 90 100 210 100");
        // -90 is two steps of 5 from the camera's start at -100, the same step that one ZoomIn
        // click gives below.
        Assert.Equal(-90, UIManager.zoomTargetPosition.z);
        // After these frames the camera is only expected to be on its way there, nearer than -100.
        Assert.True(Of("Main Camera").localPosition.z > -100);
        // Lifted, the swipe eases out before the camera orbits by itself.
        Play("wait 3");
        var turned = Of("Pivot").eulerAngles.y;
        Play("wait 1");
        // With no finger down, the 60 frames of wait 1 are expected to add 10 degrees of yaw.
        Assert.Equal(turned + 10, Of("Pivot").eulerAngles.y, 1);
    }

    [Fact]
    public void CameraButtonsZoomMoveRotateAndRestart()
    {
        Play("click ZoomIn", "click MoveCameraYAxis up");
        // From (0, 0, -100), ZoomIn adds 5 to z and MoveCameraYAxis up adds 5 to y.
        Assert.Equal(new Vector3(0, 5, -95), UIManager.zoomTargetPosition);
        Play("wait 1");
        var turned = Of("Pivot").eulerAngles.y;
        Play("click RotateCameraYAxis left");
        Assert.Equal(turned + 10, Of("Pivot").eulerAngles.y, 3);
        // Lifted, the turn eases out to ten times the button's speed.
        Play("wait 1");
        // A precision of 0 rounds both values to whole degrees before comparing them.
        Assert.Equal(turned + 100, Of("Pivot").eulerAngles.y, 0);
        Play("wait 1", "click RestartCamera");
        // Assert.Equal uses Vector3's exact Equals, not the approximate ==, so the angles must be
        // exactly zero.
        Assert.Equal(Vector3.zero, Of("Pivot").eulerAngles);
        Assert.Equal(new Vector3(0, 0, -100), Of("Main Camera").localPosition);
    }

    [Fact]
    public void ChoosingABuildingReplacesTheModelStopsTheAudioAndRestartsTheCamera()
    {
        Play("click ReplaceModel Pedrera", "click ChangeAudioClipAndPlay EnglishButton", "wait 1", "click ReplaceModel Agbar");
        Assert.Equal(1, Of("GeometryManager").childCount);
        // Only one child is left: the Pedrera copy is expected gone, and Instantiate names the new
        // copy with (Clone).
        Assert.Equal("Agbar(Clone)", Of("GeometryManager").GetChild(0).name);
        Assert.False(Audio.isPlaying);
        Assert.Equal(Vector3.zero, Of("Pivot").eulerAngles);
    }

    [Fact]
    public void LanguageButtonPlaysThenPausesAndAChosenClipPlaysUntilStopped()
    {
        Play("click ReplaceModel Pedrera", "click ChangeAudioClipAndPlay EnglishButton");
        Assert.Equal("pedreraEnglishClip", Audio.clip.name);
        Assert.True(Audio.isPlaying);
        Play("click ChangeAudioClipAndPlay EnglishButton");
        Assert.False(Audio.isPlaying);
        Play("click PauseToggleAudioClip");
        Assert.True(Audio.isPlaying);
        // The clip name is the UIManager field name as it is spelled there.
        Play("click ChangeAudioClipAndPlaySelectedClip agbarRusianClip");
        Assert.Equal("agbarRusianClip", Audio.clip.name);
        Assert.True(Audio.isPlaying);
        Play("click StopAudioClip", "click PauseToggleAudioClip");
        Assert.Null(Audio.clip);
        Assert.False(Audio.isPlaying);
    }

    [Fact]
    public void ModelSpinsEachFrameAndItsSpeedStopsLoweringAtZero()
    {
        Play("wait 1");
        // 60 frames at the speed of 0.5 that Build sets give 30 degrees.
        Assert.Equal(30, Of("GeometryManager").eulerAngles.y, 1);
        Play("click MeshConstantRotationChangeSpeed up");
        Assert.Equal(0.6f, UIManager.meshTargetRotation.y, 3);
        // Nine steps of 0.1 down from 0.6 would end at -0.3, but the range only allows -0.11 to 0.
        Play(Enumerable.Repeat("click MeshConstantRotationChangeSpeed down", 9).ToArray());
        Assert.InRange(UIManager.meshTargetRotation.y, -0.11f, 0);
    }

    [Fact]
    public void ButtonsTogglePanelsAndSlideAnElementOutAndHome()
    {
        Play("click Toggler Menu");
        Assert.False(Player.Find("Menu").activeSelf);
        Play("click Toggler Menu", "click MoveUIElement");
        Assert.True(Player.Find("Menu").activeSelf);
        // -300 is the finalPosition that Build gives SidePanel.
        Assert.Equal(-300, Of("SidePanel").position.x);
        Play("click MoveUIElement");
        Assert.Equal(0, Of("SidePanel").position.x);
    }

    [Fact]
    public void SceneChangerReloadsAKnownSceneAndNothingElse()
    {
        // After 4 seconds the Splash is off, and an unknown name leaves the scene in place, so the
        // Splash stays off.
        Play("wait 4", "click SceneChanger Nowhere");
        Assert.False(Player.Find("Splash").activeSelf);
        Assert.Contains("error: no scene named Nowhere", output.ToString());
        // A known name reloads the scene at the end of the lift frame, so Find meets the new,
        // active Splash.
        Play("click SceneChanger Main");
        Assert.True(Player.Find("Splash").activeSelf);
    }

    [Fact]
    public void GoToURLOpensTheLink()
    {
        Play("click GoToURL https://example.org/");
        Assert.Contains("open URL: https://example.org/", output.ToString());
    }

    [Fact]
    public void ZoomStopsAtItsLimits()
    {
        Play(Enumerable.Repeat("click ZoomIn", 20).Append("wait 3").ToArray());
        // Twenty steps of 5 from -100 would pass -20, and sixty steps back would pass -200, so the
        // camera is expected to stop at each limit.
        Assert.Equal(-20, Of("Main Camera").localPosition.z, 1);
        Play(Enumerable.Repeat("click ZoomOut", 60).Append("wait 3").ToArray());
        Assert.Equal(-200, Of("Main Camera").localPosition.z, 1);
    }

    [Fact]
    public void NarrowingPinchZoomsOutAndThreeFingersTurnTheAutoOrbitBackOn()
    {
        Play("touch 100 100 200 100", "touch 90 100 210 100", "touch 95 100 205 100", "touch 95 100");
        Assert.Equal(-100, UIManager.zoomTargetPosition.z);
        Assert.False(UIManager.autoOrbitCamera);
        // Stepped directly, because Command takes at most two fingers: three default touches, each
        // at (0, 0) with the Began phase.
        SceneManager.Step(new Touch[3], false);
        Assert.True(UIManager.autoOrbitCamera);
    }

    [Fact]
    public void LanguageButtonOnAnUnknownModelLeavesNoClip()
    {
        // Menu is found under Canvas, an object that is not one of the Prefabs.
        Play("click ReplaceModel Menu", "click ChangeAudioClipAndPlaySelectedClip agbarEnglishClip", "click ChangeAudioClipAndPlay EnglishButton");
        Assert.Null(Audio.clip);
        Assert.False(Audio.isPlaying);
    }
}
