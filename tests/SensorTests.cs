/*
 * Feeds typed sensor readings and waits to a fresh Showroom, then checks the rotations and
 * positions that the compass camera, the device camera, the tracker and the shake reach. Each test
 * builds its scene through ShowroomTests.Run and gives later commands to the returned instance
 * through its own Run. TopCamera and Shaker are looked up by name on each use, so they resolve to
 * the active objects of the current run.
 */
using UnityEngine;
using Xunit;
using static ShowroomTests;

/// <summary>
/// The compass camera, the device camera, smooth tracking and shake, driven by typed readings.
/// </summary>
public class SensorTests
{
    static Transform TopCamera => GameObject.Find("TopCamera").transform;
    static Transform Shaker => GameObject.Find("Shaker").transform;

    [Fact]
    public void CompassCameraLooksDownAndEasesToTheHeading()
    {
        Showroom s = Run("heading 90");
        // Before any wait the yaw has covered 9 of the 90 degrees, a tenth of the way.
        Assert.Equal(9f, TopCamera.rotation.eulerAngles.y, 0.1);
        s.Run("wait 2");
        Assert.Equal(Quaternion.Euler(90f, 90f, 0f), TopCamera.rotation);
    }

    [Fact]
    public void CompassFilterGoesTheShortWayRoundZero()
    {
        Showroom s = Run("heading 350", "wait 2", "heading 10");
        // 352 is 350 plus a tenth of the 20 degree gap through zero; easing the long way, down 340
        // degrees, would give 316 instead.
        Assert.Equal(352f, TopCamera.rotation.eulerAngles.y, 0.1);
        s.Run("wait 2");
        Assert.Equal(10f, TopCamera.rotation.eulerAngles.y, 0.1);
    }

    [Fact]
    public void DeviceCameraTurnsWithTheReadingOnlyInAr()
    {
        Showroom s = Run("webcam yes", "press ar on", "wait 0.6");
        Transform camera = s.arCamera.transform;
        Assert.Equal(Quaternion.Euler(90f, 0f, 0f), camera.rotation);
        // This reading is a 60 degree turn about x (x = sin 30°, w = cos 30°), and the camera is
        // expected 60 degrees up from the 90 it held before.
        s.Run("rotation 0.5 0 0 0.8660254");
        Assert.Equal(Quaternion.Euler(30f, 0f, 0f), camera.rotation);
        Assert.True(Sensor.IsActive(Sensor.Type.RotationVector));
        s.Run("press ar off");
        s.Run("wait 0.5");
        Assert.False(Sensor.IsActive(Sensor.Type.RotationVector));
        Assert.Equal(Quaternion.identity, camera.localRotation);
    }

    [Fact]
    public void TrackerFollowsTheCameraFromTheRecenteredHeading()
    {
        Showroom s = Run("webcam yes", "rotation 0.70710678 0 0 0.70710678", "press ar on", "wait 0.5", "wait 1.1", "rotation 0.6645 -0.2418 -0.2418 0.6645");
        Transform tracker = s.tracker.transform;
        Assert.True(tracker.localRotation.eulerAngles.y < 40f);
        s.Run("wait 1");
        Assert.Equal(40f, tracker.localRotation.eulerAngles.y, 0.5);
        s.Run("press center");
        s.Run("wait 1");
        Assert.True(Quaternion.Angle(Quaternion.identity, tracker.localRotation) < 0.5f);
        s.Run("press ar off");
        s.Run("wait 0.5");
        Assert.Equal(s.tracker.startRotation, tracker.localRotation);
    }

    [Fact]
    public void TrackerShiftsAnUpsideDownRollBy180()
    {
        Showroom s = Run("webcam yes", "press ar on", "wait 0.5", "rotation 0.1830 -0.6830 0.6830 0.1830", "wait 2");
        Assert.Equal(150f, s.arCamera.transform.rotation.eulerAngles.z, 0.5);
        // The expected tracker roll is the camera's 150 degrees plus 180.
        Assert.Equal(330f, s.tracker.transform.localRotation.eulerAngles.z, 0.5);
    }

    [Fact]
    public void ShakeMovesTheBodyAndBringsItBack()
    {
        Showroom s = Run("accel 4 2 0", "wait 0.5");
        // The expected offset is minus half the reading, with its second value on z: 4 gives x =
        // -2 and 2 gives z = -1, around the rest point at height 0.5.
        Assert.True(Vector3.Distance(new Vector3(-2f, 0.5f, -1f), Shaker.position) < 0.05f);
        s.Run("accel 0 0 0");
        s.Run("wait 0.5");
        Assert.True(Vector3.Distance(new Vector3(0f, 0.5f, 0f), Shaker.position) < 0.01f);
    }

    [Fact]
    public void ShakeHoldsItsPeakUntilNearlyThere()
    {
        Showroom s = Run("accel 4 0 0", "accel 0 0 0", "wait 0.1");
        Assert.True(Shaker.position.x < -1.2f);
        s.Run("wait 0.5");
        Assert.Equal(0f, Shaker.position.x, 0.01);
    }
}
