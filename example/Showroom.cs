/*
 * Builds the world the commands act on. The constructor sets the static inputs to a known start
 * and registers a builder for each showroom scene name. It then builds the main scene's objects,
 * wires every script's fields, and runs six frames. The public fields keep the built components so
 * that Press can call their methods and State can read them. The scene builders must be registered
 * before those first frames, because SceneManager builds a scene by calling the lambda stored
 * under its name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the main scene as the editor holds it, with every script wired,
/// and registers the two showroom scenes that GameManager loads.
/// </summary>
public partial class Showroom
{
    /// <summary>
    /// One frame lasts a sixtieth of a second; "wait" divides by this to turn seconds into frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public GameManager manager;
    public OrbitController orbit;
    public ZoomCameraPoint points;
    public UniShare share;
    public materialMoto bike;
    public PhotoPanel photo;
    public GameObjectUtil panel;
    public MotoController arBike;
    public MinimalSensorCamera arCamera;
    public SmoothRotation tracker;

    /// <summary>
    /// A new run: the main scene, then the frames that load the default showroom.
    /// </summary>
    public Showroom()
    {
        Player.Reset();
        // The start is a portrait 1080×1920 screen, no webcam permission, no touches or axes, and
        // sensors at rest.
        Screen.width = 1080;
        Screen.height = 1920;
        Application.granted = 0;
        Input.touches = new Touch[0];
        Input.axes.Clear();
        Sensor.orientation = Sensor.linearAcceleration = Vector3.zero;
        Sensor.rotationVector = Quaternion.identity;
        // These keys must match manager.scenes; each load calls the lambda again and builds fresh
        // objects, and the two scenes differ only in floor scroll rate.
        SceneManager.scenes["Showroom1"] = () => BuildShowroom(0.1f);
        SceneManager.scenes["Showroom2"] = () => BuildShowroom(0.25f);
        BuildMainScene();
        Frames(6);
    }

    /// <summary>
    /// SetParent with worldPositionStays false makes localPosition relative to the parent; a null
    /// parent makes a root object.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = localPosition;
        return made;
    }

    static T Add<T>(string name, Transform parent, Vector3 localPosition) where T : Component, new()
    {
        return Make(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>
    /// Order matters: the orbit rig and ZoomPoints must exist before AddPoint reads orbit and
    /// points, and GameManager comes last because it refers to the UI, both rigs and arBike.
    /// </summary>
    void BuildMainScene()
    {
        GameObject ui = Make("UI", null, Vector3.zero);
        RectTransform shared = Add<RectTransform>("Shared", ui.transform, Vector3.zero);
        photo = Add<PhotoPanel>("PhotoPanel", ui.transform, Vector3.zero);
        photo.gameObject.AddComponent<Animator>();
        panel = Add<GameObjectUtil>("Panel", ui.transform, Vector3.zero);

        GameObject orbitRig = Make("OrbitRig", null, Vector3.zero);
        orbit = orbitRig.AddComponent<OrbitController>();
        // Front and back points sit 1.2 units either side of the orbit point, all 0.8 high.
        orbit.FrontPoint = Make("FrontPoint", orbitRig.transform, new Vector3(1.2f, 0.8f, 0f)).transform;
        orbit.BackPoint = Make("BackPoint", orbitRig.transform, new Vector3(-1.2f, 0.8f, 0f)).transform;
        orbit.OrbitPoint = Make("OrbitPoint", orbitRig.transform, new Vector3(0f, 0.8f, 0f)).transform;
        // The orbit camera target is 6 units out from OrbitPoint, at world (6, 0.8, 0), which
        // matches the Main Camera's start and distanceFromOrbit below.
        orbit.OrbitCamera = Make("OrbitCamera", orbit.OrbitPoint, new Vector3(6f, 0f, 0f)).transform;
        orbit.OrbitLookAt = Make("OrbitLookAt", orbitRig.transform, new Vector3(0f, 0.8f, 0f)).transform;
        orbit.cameraLook = Add<LookAt>("Main Camera", orbitRig.transform, new Vector3(6f, 0.8f, 0f));
        orbit.cameraLook.gameObject.AddComponent<Camera>();
        orbit.cameraLook.gameObject.tag = "MainCamera";
        orbit.cameraLook.lookAt = orbit.OrbitLookAt;
        orbit.cameraLook.smoothFollow = orbit.OrbitCamera;
        orbit.cameraLook.SpeedLookAt = 5f;
        // One UniShare component is stored both here and on the orbit controller.
        share = orbit.share = Add<UniShare>("Share", orbitRig.transform, Vector3.zero);
        points = orbit.zcp = Add<ZoomCameraPoint>("ZoomPoints", orbitRig.transform, Vector3.zero);
        // The two points sit on opposite sides of the bike, with yaws 180 degrees apart.
        AddPoint(1, new Vector3(1f, 1f, 0.5f), 45f);
        AddPoint(2, new Vector3(-1f, 1f, -0.5f), 225f);
        bike = Add<materialMoto>("Bike", orbitRig.transform, Vector3.zero);
        // State lists the emission colour of both materials in this order.
        bike.motoMaterial = new[] { new Material { name = "Body" }, new Material { name = "Lamp" } };
        orbit.minSensibilityScroll = 60f;
        orbit.maxSensibilityScroll = 240f;
        orbit.OrbitLookAtOffset = 0.3f;
        orbit.offSetOrbitPositionMaxY = 1f;
        orbit.minOrbitLookAt = 0.3f;
        orbit.maxOrbitVertical = 60f;
        orbit.distanceFromOrbit = 6f;
        orbit.distanceNoClamp = 8f;
        orbit.maxZoom = 3f;
        orbit.minZoom = 10f;

        GameObject arRig = Make("ARRig", null, Vector3.zero);
        Camera arView = Add<Camera>("ARCamera", arRig.transform, new Vector3(0f, 1.2f, -3f));
        // Both the orbit camera and the AR camera carry the MainCamera tag; only one rig is active
        // at a time.
        arView.gameObject.tag = "MainCamera";
        arCamera = arView.gameObject.AddComponent<MinimalSensorCamera>();
        tracker = Add<SmoothRotation>("Tracker", arRig.transform, Vector3.zero);
        tracker.CameraTrack = arView.transform;
        tracker.smoothVel = 5f;
        arBike = Add<MotoController>("ARBike", arRig.transform, new Vector3(0f, 0f, 1f));
        arBike.cameraT = arView.transform;
        arBike.sensibiltyRoll = 180f;
        arBike.maxDeltaX = 5f;
        arBike.sensibilityPinchZoom = 3f;
        arBike.sensibilityMove = 1000f;
        arBike.sensibilityHMove = 1000f;
        arBike.sensibilityTime = 30f;
        arBike.sensibilityToPinch = 1f;
        arBike.pinchTime = 10f;
        // The AR bike's scale is bounded between half and double.
        arBike.minSize = new Vector3(0.5f, 0.5f, 0.5f);
        arBike.maxSize = new Vector3(2f, 2f, 2f);
        // The AR rig starts inactive, so only the orbit rig runs in the first frames.
        arRig.SetActive(false);

        manager = Add<GameManager>("GameManager", null, Vector3.zero);
        manager.animatorUI = ui.AddComponent<Animator>();
        manager.cScaler = ui.AddComponent<CanvasScaler>();
        manager.shared = shared;
        manager.landscapeScaler = new Vector2(1920f, 1080f);
        manager.potraitScaler = new Vector2(1080f, 1920f);
        manager.orbitObj = new[] { orbitRig };
        manager.OrbitPoint = orbit.OrbitPoint;
        manager.arObj = arRig;
        manager.Veichle = arBike;
        // These names are the keys registered in the constructor.
        manager.scenes = new[] { "Showroom1", "Showroom2" };
        // Two scene buttons, one for each name in manager.scenes.
        manager.sceneButton = new[] { Add<Button>("SceneButton0", ui.transform, Vector3.zero), Add<Button>("SceneButton1", ui.transform, Vector3.zero) };
        // The manager, UI and both rigs are listed to survive scene loads; showroom objects are
        // not.
        manager.dontDestroyOnLoad = new[] { manager.gameObject, ui, orbitRig, arRig };
    }

    void AddPoint(int number, Vector3 localPosition, float yaw)
    {
        ZoomCamera point = Add<ZoomCamera>("Point" + number, points.transform, localPosition);
        // The point's zoomCamera refers to the point itself.
        point.zoomCamera = point;
        point.orbit = orbit;
        point.lookAt = Make("Pivot" + number, point.transform, Vector3.zero).transform;
        // Every pivot gets the same fixed tilt; the yaw argument only sets yOrbit.
        point.lookAt.localRotation = Quaternion.Euler(20f, 45f, 0f);
        // The camera starts 2.5 units behind the pivot, so State's "camera z" first reads -2.50.
        point.pCamera = Add<Camera>("PointCamera" + number, point.lookAt, new Vector3(0f, 0f, -2.5f));
        // The label floats 0.3 above the point and turns to face the camera.
        point.pCanvas = Add<Canvas>("Label" + number, point.transform, new Vector3(0f, 0.3f, 0f));
        point.pCanvas.gameObject.AddComponent<LookAtCamera>();
        point.yOrbit = yaw;
        point.zOrbit = 10f;
        point.distance = 4f;
        point.sensibilityScroll = 90f;
        point.sensibilityPinch = 0.01f;
        point.XClamp = new Vector2(0f, 40f);
        point.YClamp = new Vector2(0f, 90f);
        point.ZClamp = new Vector2(-1f, -4f);
    }

    /// <summary>
    /// One showroom; both hold the same objects, with the floor scrolling at its own rate.
    /// </summary>
    static void BuildShowroom(float floorRate)
    {
        // Every object here is a root not listed in dontDestroyOnLoad, and no Showroom field
        // refers to any of them.
        GameObject scenografia = Make("Scenografia", null, Vector3.zero);
        scenografia.AddComponent<Renderer>().materials = new[] { new Material { name = "Floor" } };
        // The floor scrolls along u only.
        scenografia.AddComponent<ScrollingUVs>().uvAnimationRate = new Vector2(floorRate, 0f);
        Make("Lights", null, new Vector3(0f, 4f, 0f));
        Make("Probe", null, new Vector3(0f, 1f, 0f));
        Add<Camera>("TopCamera", null, new Vector3(0f, 10f, 0f)).gameObject.AddComponent<MagneticFieldCamera>();
        Add<Rigidbody>("Shaker", null, new Vector3(0f, 0.5f, 0f)).gameObject.AddComponent<MoveByLinearAcc>();
        // The Mover is the object that "press moveto" finds.
        Add<MoveToExample>("Mover", null, new Vector3(3f, 0f, 3f)).Speed = 2f;
    }
}
