/*
 * Switches the app between an orbit view and an AR view, and swaps content scenes. A mode request
 * set by ARMode is compared every frame in Update with actualMode. When they differ, a delayed
 * coroutine swaps which objects are active and only then updates actualMode, while the switching
 * flag stops a second swap from starting. Scene changes start in loadSceneAdditive, which locks
 * the buttons and sets loading. loadScene then waits for the load, unlocks the other buttons,
 * clears loading and looks up the new scene's objects by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    #region global Var
    /// <summary>
    /// Orbit shows the orbitObj set, and AR shows arObj and hands control to the vehicle.
    /// </summary>
    public enum Mode
    {
        Orbit, AR
    }

    public Animator animatorUI;
    public CanvasScaler cScaler;
    public RectTransform shared;

    public Vector2 landscapeScaler;
    public Vector2 potraitScaler;

    /// <summary>
    /// Requested mode: Update starts a switch whenever it differs from actualMode.
    /// </summary>
    public Mode mode;

    [Header("Game Object Orbit")]
    public GameObject[] orbitObj;
    public Transform OrbitPoint;

    [Header("Game Object AR")]
    public GameObject arObj;
    public MotoController Veichle;    

    /// <summary>
    /// Mode currently shown, set only at the end of SwitchOrbit and SwitchAR, so it trails mode by
    /// the switch delay.
    /// </summary>
    public Mode actualMode;
    /// <summary>
    /// True while a switch coroutine is pending, so Update does not start another one.
    /// </summary>
    bool switching;
    
    [Header("In Editor in modalità additiva Abilitarla")]
    public bool editorModeAdditive = false;
    [HideInInspector]
    public bool loading = false;

    [Header("Settaggio Scene")]
    public int defaultScene = 0;
    int currentScene;
    public string[] scenes;
    /// <summary>
    /// Indexed like scenes: setButtonScene disables the button whose index equals the current
    /// scene.
    /// </summary>
    public Button[] sceneButton;

    [Header("Oggetti Scena Principale")]
    public GameObject[] dontDestroyOnLoad;
    public GameObject scenografia;
    public GameObject lights;
    public GameObject probe;

    #endregion


    private void Awake()
    {
        // Starting both equal means Update begins no switch until mode changes.
        actualMode = mode;

        foreach (GameObject a in dontDestroyOnLoad)
        {
            DontDestroyOnLoad(a);
        }

        
    }
    /// <summary>
    /// Passing true sets mode to AR only when webcam use is already authorised; passing false
    /// always requests Orbit.
    /// </summary>
    public void ARMode(bool a)
    {        
        if (a)
            StartCoroutine(WebCamRequest());
        else
            mode = GameManager.Mode.Orbit;
    }


    IEnumerator WebCamRequest()
    {
        
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            mode = GameManager.Mode.AR;
        }
        else
        {
            yield return null;
        }

    }
    #region MonoLoop
    void Start()
    {
        currentScene = defaultScene;
        setButtonScene(currentScene);
        if (!editorModeAdditive)
            StartCoroutine(loadScene(defaultScene, true));

    }
    void Update()
    {
        // Example: mode becomes AR while actualMode is Orbit, so the animator gets AR=true and
        // SwitchAR finishes the swap half a second later.
        if (actualMode != mode && !switching)
        {
            switching = true;
            Debug.Log("oooo");
            if (actualMode != Mode.Orbit)
            {
                animatorUI.SetBool("AR", false);
                StartCoroutine(SwitchOrbit(.5f));
            }
            else
            {
                animatorUI.SetBool("AR", true);
                StartCoroutine(SwitchAR(.5f));
            }
        }

        // Runs every frame, so rotating the device re-applies the layout.
        CheckResolution();
    }
    #endregion

    #region UI SCALE IMAGE
    /// <summary>
    /// Portrait when height exceeds width, otherwise landscape, including square screens. Comparing
    /// the reference resolution first means the writes happen only when orientation changes.
    /// Positive offsetMin and negative offsetMax inset the shared rect on every side: 50 sideways
    /// and 100 vertically in portrait, the reverse in landscape.
    /// </summary>
    void CheckResolution()
    {
        if (Screen.height > Screen.width)
        {

            if (cScaler.referenceResolution != potraitScaler)
            {
                cScaler.referenceResolution = potraitScaler;
                shared.offsetMax = new Vector2(-50f, -100);
                shared.offsetMin = new Vector2(50f, 100);               

            }
        }
        else
        {

            if (cScaler.referenceResolution != landscapeScaler)
            {
                cScaler.referenceResolution = landscapeScaler;
                shared.offsetMax = new Vector2(-100f, -50f);
                shared.offsetMin = new Vector2(100f, 50f);               

            }
        }
    }
    #endregion

    #region Scene

    #region Load Scene
    public void loadSceneAdditive(int scene)
    {
        // Ignores the request while a load runs or when the scene is already current.
        if(!loading  && currentScene != scene)
        {
            loading = true;
            // All buttons stay locked until loadScene finishes and calls setButtonScene.
            for (int i = 0; i < sceneButton.Length; i++)
                sceneButton[i].interactable = false;
            
            StartCoroutine(loadScene(scene, false));
        }
        
    }
    /// <summary>
    /// After sec seconds, turns on the orbit objects and turns off the AR object. It then takes
    /// control from the vehicle, restores its scale and marks the swap finished.
    /// </summary>
    IEnumerator SwitchOrbit(float sec)
    {
        yield return new WaitForSeconds(sec);

        for (int i = 0; i < orbitObj.Length; i++)        
            orbitObj[i].SetActive(true);
        
        arObj.SetActive(false);
        Veichle.control = false;
        actualMode = GameManager.Mode.Orbit;
        
        scenografia.SetActive(true);
        probe.SetActive(true);
        Veichle.resetScale();
        switching = false;

    }
    IEnumerator SwitchAR(float sec)
    {
        yield return new WaitForSeconds(sec);

        
        // Only OrbitPoint's yaw is copied, so the AR object stays level while facing the same way
        // as the orbit view.
        arObj.transform.rotation  = Quaternion.Euler(new Vector3(0f,OrbitPoint.rotation.eulerAngles.y,0f));        
        arObj.SetActive(true);

        for (int i = 0; i < orbitObj.Length; i++)        
            orbitObj[i].SetActive(false);
        
        Veichle.control = true;
        actualMode = GameManager.Mode.AR;

        scenografia.SetActive(false);
        probe.SetActive(false);
        animatorUI.SetInteger("Sub", 0);
        switching = false;
    }

    IEnumerator loadScene(int val, bool unload)
    {
        string name = scenes[val];
        Debug.Log("carico questa scena"+name);

        AsyncOperation _async = SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
        _async.allowSceneActivation = false;
        _async.allowSceneActivation = true;        

        // Polls once per frame until the load completes, and only then touches UI and references.
        while (!_async.isDone)
            yield return null;

        animatorUI.SetTrigger("Loaded");
        currentScene = val;
        setButtonScene(val);
        loading = false;

        // Looked up again because the old references belonged to the unloaded scene;
        // GameObject.Find returns only active objects with these exact names.
        scenografia = GameObject.Find("Scenografia");
        lights = GameObject.Find("Lights");
        probe = GameObject.Find("Probe");

    }
    #endregion

    /// <summary>
    /// Returns the first object of the given type, active or not, whose name matches exactly, or
    /// null when none does.
    /// </summary>
    UnityEngine.Object Find(string name, System.Type type)
    {
        UnityEngine.Object[] items = Resources.FindObjectsOfTypeAll(type);
      foreach (UnityEngine.Object i in items)
      {
         if (i.name == name)
            return i;
      }
      return null;
    }

    /// <summary>
    /// Example with three buttons and val 1: buttons 0 and 2 become clickable and button 1 is
    /// disabled.
    /// </summary>
    private void setButtonScene(int val)
    {

        for (int i = 0; i < sceneButton.Length; i++)
        {

            if (i != val)            
                sceneButton[i].interactable = true;            
            else            
                sceneButton[i].interactable = false;            
        }
    }

    #region  Sub Button
    /// <summary>
    /// Toggles the sub-panel index on the animator: with Sub at 2, setSub(2) resets it to 0, while
    /// setSub(3) sets it to 3.
    /// </summary>
    public void setSub(int i)
    {
        if (animatorUI.GetInteger("Sub") == i)
        {
            animatorUI.SetInteger("Sub", 0);
        }
        else
        {
            animatorUI.SetInteger("Sub", i);
        }
    }
    #endregion

    #endregion
}
