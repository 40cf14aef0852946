/*
 * Builds a fresh Showroom, drives it with the start's commands, and checks the scenes, the switch
 * between AR and orbit, and the UI jobs through the objects it exposes. The sensor and touch tests
 * share the static Run helper. The stubs keep objects, scripts, time and input in static fields,
 * so the assembly attribute turns off parallel test runs, which would otherwise share one scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scenes, the AR and orbit switch, and the UI jobs, each driven by the start's commands.
/// </summary>
public class ShowroomTests
{
    /// <summary>
    /// Fails the test at the first command whose result contains error; commands given later
    /// through the returned Showroom's own Run skip this check.
    /// </summary>
    public static Showroom Run(params string[] commands)
    {
        Showroom showroom = new Showroom();
        foreach (string command in commands)
            Assert.DoesNotContain("error", showroom.Run(command));
        return showroom;
    }

    [Fact]
    public void StartLoadsTheDefaultSceneAndKeepsTheRigs()
    {
        Showroom s = Run();
        Assert.Equal("Showroom1", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { false, true }, s.manager.sceneButton.Select(b => b.interactable));
        // values holds whatever was last set, so this checks that Loaded was set to true by the
        // time the start returns.
        Assert.Equal(true, s.manager.animatorUI.values["Loaded"]);
        Assert.Same(GameObject.Find("Scenografia"), s.manager.scenografia);
        Assert.Same(GameObject.Find("Probe"), s.manager.probe);
        Assert.NotNull(s.manager.lights);
        Assert.NotNull(GameObject.Find("OrbitRig"));
        Assert.NotNull(GameObject.Find("UI"));
        // FindObjectsOfTypeAll also lists inactive objects, so this holds whether or not arObj is
        // active, which GameObject.Find would not allow.
        Assert.Contains(s.manager.arObj, Resources.FindObjectsOfTypeAll(typeof(GameObject)));
    }

    [Fact]
    public void SceneButtonsLoadOneShowroomAtATime()
    {
        Showroom s = Run("press scene 0");
        GameObject old = s.manager.scenografia;
        // Pressing the scene that is already showing starts no load.
        Assert.False(s.manager.loading);
        s.Run("press scene 1");
        Assert.All(s.manager.sceneButton, b => Assert.False(b.interactable));
        // This press comes while the load is under way, and the checks below still expect
        // Showroom2.
        s.Run("press scene 0");
        s.Run("wait 0.1");
        Assert.Equal("Showroom2", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { true, false }, s.manager.sceneButton.Select(b => b.interactable));
        // The old scenery is gone from the object list because loading destroys every root object
        // that was not kept; only one ScrollingUVs is left.
        Assert.DoesNotContain(old, Resources.FindObjectsOfTypeAll(typeof(GameObject)));
        Assert.Same(GameObject.Find("Scenografia"), s.manager.scenografia);
        Assert.Single(Resources.FindObjectsOfTypeAll(typeof(ScrollingUVs)));
    }

    [Fact]
    public void ArNeedsTheCameraAndSwapsTheRigsHalfASecondLater()
    {
        Showroom s = Run("drag 100 0", "press sub 2", "press ar on");
        // With no webcam permission granted, the request for AR leaves the mode at Orbit.
        Assert.Equal(GameManager.Mode.Orbit, s.manager.mode);
        s.Run("webcam yes");
        s.Run("press ar on");
        Assert.Equal(true, s.manager.animatorUI.values["AR"]);
        // The AR flag is set at once, but the rigs swap only after the half-second wait.
        Assert.False(s.manager.arObj.activeSelf);
        s.Run("wait 0.5");
        Assert.True(s.manager.arObj.activeSelf);
        Assert.False(s.manager.orbitObj[0].activeSelf);
        Assert.True(s.arBike.control);
        Assert.False(s.manager.scenografia.activeSelf || s.manager.probe.activeSelf);
        Assert.Equal(0, s.manager.animatorUI.GetInteger("Sub"));
        Assert.Equal(s.orbit.OrbitPoint.rotation.eulerAngles.y, s.manager.arObj.transform.rotation.eulerAngles.y, 0.01);
        s.Run("drag 100 0");
        s.Run("press ar off");
        s.Run("wait 0.5");
        Assert.True(s.manager.orbitObj[0].activeSelf && s.manager.scenografia.activeSelf);
        Assert.False(s.manager.arObj.activeSelf || s.arBike.control);
        // The drag made in AR turned the bike, and leaving AR is expected to undo that.
        Assert.Equal(Quaternion.identity, s.arBike.transform.localRotation);
        s.Run("drag 100 0");
        s.Run("press ar on");
        s.Run("wait 1");
        // After a drag in orbit mode and a second entry, the bike is expected one unit ahead of
        // the AR rig.
        Assert.Equal(s.manager.arObj.transform.TransformPoint(Vector3.forward), s.arBike.transform.position);
    }

    [Fact]
    public void ScreenShapePicksTheCanvasScaleAndInsets()
    {
        Showroom s = Run();
        // The stub's screen starts at 1080 by 1920, taller than wide, so the portrait resolution
        // and insets of 50 across and 100 down are expected.
        Assert.Equal(s.manager.potraitScaler, s.manager.cScaler.referenceResolution);
        Assert.Equal(new Vector2(50f, 100f), s.manager.shared.offsetMin);
        Assert.Equal(new Vector2(-50f, -100f), s.manager.shared.offsetMax);
        // A square screen is expected to count as landscape and swap the insets to 100 across and
        // 50 down.
        s.Run("screen 1000 1000");
        Assert.Equal(s.manager.landscapeScaler, s.manager.cScaler.referenceResolution);
        Assert.Equal(new Vector2(100f, 50f), s.manager.shared.offsetMin);
        Assert.Equal(new Vector2(-100f, -50f), s.manager.shared.offsetMax);
    }

    [Fact]
    public void SubButtonOpensItsPanelAndClosesItAgain()
    {
        Showroom s = Run("press sub 2");
        Assert.Equal(2, s.manager.animatorUI.GetInteger("Sub"));
        s.Run("press sub 2");
        Assert.Equal(0, s.manager.animatorUI.GetInteger("Sub"));
    }

    [Fact]
    public void PhotoPanelOpensAndCloses()
    {
        Showroom s = Run("press photo open");
        Assert.Equal(true, s.photo.GetComponent<Animator>().values["Open"]);
        s.Run("press photo close");
        Assert.Equal(false, s.photo.GetComponent<Animator>().values["Open"]);
    }

    [Fact]
    public void PanelButtonTogglesThePanel()
    {
        Showroom s = Run("press panel");
        Assert.False(s.panel.gameObject.activeSelf);
        s.Run("press panel");
        Assert.True(s.panel.gameObject.activeSelf);
    }

    [Fact]
    public void LightsButtonFlipsTheEmission()
    {
        Showroom s = Run();
        Assert.All(s.bike.motoMaterial, m => Assert.Equal(Color.black, m.GetColor("_EmissionColor")));
        s.Run("press lights");
        Assert.All(s.bike.motoMaterial, m => Assert.Equal(Color.white, m.GetColor("_EmissionColor")));
        s.Run("press lights");
        Assert.All(s.bike.motoMaterial, m => Assert.Equal(Color.black, m.GetColor("_EmissionColor")));
    }

    [Fact]
    public void FloorScrollsByItsRateTimesTheTime()
    {
        Showroom s = Run();
        Material floor = s.manager.scenografia.GetComponent<Renderer>().materials[0];
        float before = floor.GetTextureOffset("_MainTex").x;
        s.Run("wait 1");
        // One second of waiting adds 0.1 to the floor's x offset.
        Assert.Equal(before + 0.1f, floor.GetTextureOffset("_MainTex").x, 0.001);
    }

    [Fact]
    public void MoveToSlidesTowardTheOriginForTwoSeconds()
    {
        Showroom s = Run("press moveto", "wait 2");
        Vector3 stopped = GameObject.Find("Mover").transform.position;
        Assert.True(stopped.magnitude < 0.5f);
        // The mover has stopped once its two seconds are up, so another second leaves it where it
        // was.
        s.Run("wait 1");
        Assert.Equal(stopped, GameObject.Find("Mover").transform.position);
    }

    [Fact]
    public void ShownLabelTurnsWithTheMainCamera()
    {
        Showroom s = Run("drag 300 0", "wait 0.9");
        Transform label = s.points.point[0].pCanvas.transform;
        Assert.True(label.gameObject.activeSelf);
        Assert.Equal(Camera.main.transform.rotation.eulerAngles.y, label.rotation.eulerAngles.y, 0.5);
        Assert.Equal(Camera.main.transform.rotation.eulerAngles.x, label.rotation.eulerAngles.x, 0.5);
    }
}
