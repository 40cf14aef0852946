/*
 * Types touches, pinches and wheel turns into a fresh Showroom and checks how the orbit camera,
 * the viewpoint cameras and the AR bike respond. Drags are given in pixels, and the expected
 * angles scale them by Screen.width, which the stub starts at 1080. Each test builds its scene
 * through ShowroomTests.Run and gives later commands to the returned instance.
 */
using UnityEngine;
using Xunit;
using static ShowroomTests;

/// <summary>
/// The orbit, the viewpoints and the AR bike, driven by the start's typed touches.
/// </summary>
public class TouchTests
{
    [Fact]
    public void DragTurnsAndPinchZoomsTheOrbitWhileTheCameraFollows()
    {
        Showroom s = Run();
        Transform point = s.orbit.OrbitPoint;
        Assert.True(point.localPosition.x > 0.5f);
        // The drag length is worked back from the turn: 90 degrees divided by sensibilityScroll,
        // times the screen width in pixels, so that width-scaled pixels times sensibilityScroll
        // come to exactly 90.
        s.Run("drag " + 90f / s.orbit.sensibilityScroll * Screen.width + " 0");
        Assert.Equal(90f, point.rotation.eulerAngles.y, 0.01);
        Assert.Equal(0f, point.localPosition.x, 0.01);
        s.Run("pinch 20");
        Assert.Equal(4f, s.orbit.distanceFromOrbit, 0.001);
        s.Run("wait 2");
        Transform camera = Camera.main.transform;
        Assert.Equal(s.orbit.OrbitCamera.position, camera.position);
        // A dot product above 0.999 means the camera faces the look-at point to within about 2.6
        // degrees.
        Assert.True(Vector3.Dot(camera.forward, (s.orbit.OrbitLookAt.position - camera.position).normalized) > 0.999f);
    }

    [Fact]
    public void ViewpointTakesTheCameraAndLeavesByPinch()
    {
        // The second press comes before the first viewpoint has taken the camera; after the wait,
        // only viewpoint 0 holds control.
        Showroom s = Run("press point 0", "press point 1");
        ZoomCamera point = s.points.point[0];
        Assert.False(s.orbit.control);
        s.Run("wait 1");
        Assert.True(point.control);
        Assert.False(s.points.point[1].control);
        Assert.Equal(45f, s.orbit.OrbitPoint.localRotation.eulerAngles.y, 0.5);
        Assert.Equal(10f, s.orbit.OrbitPoint.localRotation.eulerAngles.z, 0.5);
        Assert.Same(point.pCamera.transform, s.orbit.cameraLook.smoothFollow);
        Assert.Same(point.lookAt, s.orbit.cameraLook.lookAt);
        // With a 1080-pixel screen, this drag covers half the width on each axis.
        s.Run("drag 540 -540");
        Assert.Equal(Quaternion.Euler(40f, 90f, 0f), point.lookAt.localRotation);
        s.Run("pinch 100");
        Assert.Equal(-1.5f, point.pCamera.transform.localPosition.z, 0.001);
        s.Run("pinch 100");
        Assert.Equal(point.ZClamp.x, point.pCamera.transform.localPosition.z);
        // A pinch of -400 leaves the viewpoint: neither camera holds control during the handover,
        // and the orbit takes the camera back within a second.
        s.Run("pinch -400");
        Assert.False(point.control);
        Assert.False(s.orbit.control);
        s.Run("wait 1");
        Assert.True(s.orbit.control);
        Assert.Same(s.orbit.OrbitLookAt, s.orbit.cameraLook.lookAt);
    }

    [Fact]
    public void TouchTurnsMovesAndScalesTheArBike()
    {
        Showroom s = Run("drag 300 0", "webcam yes", "press ar on", "wait 0.5", "rotation 0.70710678 0 0 0.70710678", "wait 0.5");
        Transform bike = s.arBike.transform;
        // The scene places the bike a metre ahead of its rig, which is turned to the orbit's yaw.
        Vector3 placed = bike.parent.TransformPoint(Vector3.forward);
        Assert.Equal(placed, bike.position);
        s.Run("drag 100 0");
        // A 100-pixel drag is expected to turn the bike by 100 / Screen.width * sensibiltyRoll
        // degrees, subtracted from the rig's yaw.
        Assert.Equal(bike.parent.rotation.eulerAngles.y - 100f / Screen.width * s.arBike.sensibiltyRoll, bike.rotation.eulerAngles.y, 0.01);
        s.Run("swipe2 0 100");
        Assert.True(bike.position.z > placed.z + 0.3f);
        s.Run("swipe2 100 0");
        Assert.True(bike.position.x > placed.x + 0.3f);
        // Two-finger swipes move the bike over the ground, so its height stays at 0.
        Assert.Equal(0f, bike.position.y);
        s.Run("pinch 100");
        Assert.True(bike.localScale.x > 1.5f);
        s.Run("press recenter");
        s.Run("wait 0.5");
        Assert.Equal(placed, bike.position);
        s.Run("swipe2 100 0");
        s.Run("press reset");
        s.Run("wait 0.5");
        // reset is expected to restore position, scale and rotation, whereas recenter above
        // restored only the position.
        Assert.Equal(placed, bike.position);
        Assert.Equal(Vector3.one, bike.localScale);
        Assert.Equal(Quaternion.identity, bike.localRotation);
    }

    [Fact]
    public void OrbitDistanceStaysWithinItsZoomBounds()
    {
        Showroom s = Run("pinch 1000");
        Assert.Equal(s.orbit.maxZoom, s.orbit.distanceFromOrbit);
        s.Run("wheel -20");
        Assert.Equal(s.orbit.minZoom, s.orbit.distanceFromOrbit);
        s.Run("wheel 2");
        // minZoom - 2 lies inside the bounds, so minZoom is the larger distance and maxZoom the
        // smaller: a big pinch reaches maxZoom, a wheel of -20 reaches minZoom, and a wheel of 2
        // moves 2 closer.
        Assert.Equal(s.orbit.minZoom - 2f, s.orbit.distanceFromOrbit);
        s.Run("pinch -1000");
        Assert.Equal(s.orbit.minZoom, s.orbit.distanceFromOrbit);
    }

    [Fact]
    public void LabelsHideASecondAfterTheLastTouch()
    {
        Showroom s = Run("drag 10 0", "wait 0.9");
        Assert.True(s.points.unhidden && s.points.point[1].pCanvas.gameObject.activeSelf);
        s.Run("wait 0.2");
        // 0.9 seconds after the drag the labels still show; by 1.1 they are hidden.
        Assert.False(s.points.unhidden || s.points.point[1].pCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void WheelZoomsInToTheNearBoundAndLeavesPastTheFarOne()
    {
        Showroom s = Run("press point 1", "wait 1", "wheel 0.5");
        ZoomCamera point = s.points.point[1];
        Assert.Equal(-2f, point.pCamera.transform.localPosition.z);
        s.Run("wheel 5");
        Assert.Equal(point.ZClamp.x, point.pCamera.transform.localPosition.z);
        s.Run("wheel -3");
        Assert.Equal(point.ZClamp.y, point.pCamera.transform.localPosition.z);
        Assert.True(point.control);
        // At ZClamp.y the viewpoint keeps control, and another 0.05 outward leaves it.
        s.Run("wheel -0.05");
        Assert.False(point.control);
    }

    [Fact]
    public void ArBikeSizeStaysWithinItsBoundsAndIgnoresSmallPinches()
    {
        Showroom s = Run("webcam yes", "press ar on", "wait 0.5", "pinch 10");
        Transform bike = s.arBike.transform;
        // A pinch of 10 is expected to leave the scale at 1.
        Assert.Equal(Vector3.one, bike.localScale);
        s.Run("pinch 2000");
        s.Run("pinch 2000");
        Assert.InRange(bike.localScale.x, 1.9f, s.arBike.maxSize.x);
        s.Run("pinch -2000");
        s.Run("pinch -2000");
        s.Run("pinch -2000");
        Assert.InRange(bike.localScale.x, s.arBike.minSize.x, 0.6f);
    }

    [Fact]
    public void BlockControlFreezesTheOrbitAndTheViewpoint()
    {
        Showroom s = Run();
        s.share.blockcontrol = true;
        s.Run("drag 300 100");
        // blockcontrol is set directly on the shared object; drags then neither turn the orbit nor
        // show the labels, while the viewpoint button below still works.
        Assert.Equal(0f, s.orbit.OrbitPoint.rotation.eulerAngles.y);
        Assert.False(s.points.unhidden);
        s.Run("press point 0");
        s.Run("wait 1");
        Quaternion look = s.points.point[0].lookAt.localRotation;
        s.Run("drag 300 100");
        Assert.Equal(look, s.points.point[0].lookAt.localRotation);
        Assert.True(s.points.point[0].control);
    }
}
