/*
 * Parses a typed command, acts it out on the simulated input (touches, the scroll axis, screen
 * size, webcam permission, sensor readings or a button's method), advances the player a frame at a
 * time, and prints the difference between two snapshots of the scene. Run takes a snapshot with
 * State, calls Do, takes a second snapshot and compares them. Do either sets static input and
 * calls Frames or hands off to Gesture or Press. Number and OnOff throw FormatException on bad
 * arguments, and Run turns that into a single error line. Input values that must last only one
 * gesture or frame are cleared again once their frames have run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns typed commands into what a user does, runs the frames, and tells what changed.
/// </summary>
public partial class Showroom
{
    /// <summary>
    /// Runs one command and returns what it printed: every line of the state for show, the lines
    /// that changed otherwise, or one line of error.
    /// </summary>
    public string Run(string line)
    {
        // RemoveEmptyEntries drops repeated spaces, so "drag  5 0" reads as three words; a blank
        // line gives no words and returns at once, with no snapshot and no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // The snapshot is taken before the command, so the comparison below shows only what this
        // command's frames changed.
        Dictionary<string, string> before = State();
        try
        {
            // Only these two exceptions are turned into an error line; a missing second word
            // (words[1] in Press or OnOff) shows up as IndexOutOfRangeException, and anything else
            // propagates to the caller.
            Do(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "error: " + e.Message + Environment.NewLine;
        }
        StringWriter output = new StringWriter();
        Dictionary<string, string> after = State();
        foreach (KeyValuePair<string, string> entry in after)
        {
            // "show" prints every entry; any other command prints only keys that are new or whose
            // text differs, so a command that changes nothing prints nothing.
            if (words[0] == "show" || !before.TryGetValue(entry.Key, out string old) || old != entry.Value)
                output.WriteLine(entry.Key + ": " + entry.Value);
        }
        // A key in the first snapshot but not the second is reported once as gone.
        foreach (string gone in before.Keys.Except(after.Keys))
            output.WriteLine(gone + ": gone");
        return output.ToString();
    }

    /// <summary>
    /// The first word picks the action and the rest are its arguments; "show" runs no frame, so
    /// both snapshots match and Run prints everything.
    /// </summary>
    void Do(string[] words)
    {
        switch (words[0])
        {
            // drag is one finger moving by x and y pixels, pinch is two fingers changing their
            // distance by the given pixels, and swipe2 is two fingers moving together; all three
            // take twelve frames.
            case "drag": Gesture(1, new Vector2(Number(words, 1), Number(words, 2)), 0f); break;
            case "pinch": Gesture(2, Vector2.zero, Number(words, 1)); break;
            case "swipe2": Gesture(2, new Vector2(Number(words, 1), Number(words, 2)), 0f); break;
            case "wheel":
                // The scroll value is seen for exactly one frame and then every axis is cleared,
                // so later frames read no wheel.
                Input.axes["Mouse ScrollWheel"] = Number(words, 1);
                Frames(1);
                Input.axes.Clear();
                break;
            // Seconds become whole frames: 0.5 / (1/60) = 30 frames, 0.01 s rounds to 1 frame,
            // 0.005 s rounds to 0, and a negative time runs nothing.
            case "wait": Frames((int)Math.Round(Number(words, 1) / FrameTime)); break;
            case "screen":
                // The cast truncates, so 1080.9 becomes 1080.
                Screen.width = (int)Number(words, 1);
                Screen.height = (int)Number(words, 2);
                Frames(1);
                break;
            case "webcam":
                // Permission is either the WebCam flag or nothing at all.
                Application.granted = OnOff(words[1], "yes", "no") ? UserAuthorization.WebCam : 0;
                Frames(1);
                break;
            case "heading":
                // Only the azimuth is set; pitch and roll are reset to zero.
                Sensor.orientation = new Vector3(Number(words, 1), 0f, 0f);
                Frames(1);
                break;
            case "rotation":
                // The four numbers are x, y, z and w, stored as typed without normalising.
                Sensor.rotationVector = new Quaternion(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4));
                Frames(1);
                break;
            case "accel":
                Sensor.linearAcceleration = new Vector3(Number(words, 1), Number(words, 2), Number(words, 3));
                Frames(1);
                break;
            case "press":
                // The button's method runs first, then one frame so that Update code can react to
                // it.
                Press(words);
                Frames(1);
                break;
            case "show": break;
            default: throw new FormatException("unknown command " + words[0]);
        }
    }

    /// <summary>
    /// Each button calls the public method that it is wired to.
    /// </summary>
    void Press(string[] words)
    {
        // The second word names the button; every case parses its own arguments before calling
        // anything.
        switch (words[1])
        {
            // The number is cast to int by truncation, so "2.9" becomes 2.
            case "scene": manager.loadSceneAdditive((int)Number(words, 2)); break;
            case "ar": manager.ARMode(OnOff(words[2], "on", "off")); break;
            case "sub": manager.setSub((int)Number(words, 2)); break;
            case "point": points.point[(int)Number(words, 2)].GoToPoint(); break;
            case "back":
                // Exits every point whose control is set, which may be none of them.
                foreach (ZoomCamera point in points.point.Where(p => p.control))
                    point.ExitPoint();
                break;
            case "lights": bike.flipFlopEmission(); break;
            case "photo":
                if (OnOff(words[2], "open", "close"))
                    photo.OpenCamera();
                else
                    photo.CloseCamera();
                break;
            case "panel": panel.flipFlop(); break;
            case "reset": arBike.resetScale(); break;
            case "recenter": arBike.recenterPosition(); break;
            case "center": tracker.Recenter(); break;
            // The Mover object comes from BuildShowroom, so this needs a showroom scene to be
            // loaded.
            case "moveto": UnityEngine.Object.FindObjectOfType<MoveToExample>().MoveTo(0f); break;
            default: throw new FormatException("unknown button " + words[1]);
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same in every locale, and NumberStyles.Float accepts
    /// a sign and an exponent, so "-1e2" gives -100; a missing word and unreadable text give the
    /// same message.
    /// </summary>
    static float Number(string[] words, int index)
    {
        if (index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            throw new FormatException("a number is missing or bad");
        return value;
    }

    /// <summary>
    /// Returns true for the first word and false for the second; any other word is an error that
    /// names both, for example "say yes or no".
    /// </summary>
    static bool OnOff(string word, string on, string off)
    {
        if (word == on || word == off)
            return word == on;
        throw new FormatException("say " + on + " or " + off);
    }

    /// <summary>
    /// Each step advances the player by exactly FrameTime; a count of zero or less runs no frame.
    /// </summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Player.Frame(FrameTime);
    }

    /// <summary>
    /// Fingers go down beside the screen's middle, move for ten frames, then lift: together by
    /// move, and apart by spread in all (closer when it is negative).
    /// </summary>
    void Gesture(int fingers, Vector2 move, float spread)
    {
        // Fingers start on a horizontal line through the middle at offsets (2i - fingers + 1) ×
        // (50 + |spread|/2). One finger sits at the middle; two sit at ±(50 + |spread|/2), so a
        // spread of 100 starts them 200 px apart.
        Vector2 middle = new Vector2(Screen.width, Screen.height) / 2f;
        Vector2[] positions = new Vector2[fingers];
        for (int i = 0; i < fingers; i++)
            positions[i] = middle + new Vector2((i * 2 - fingers + 1) * (50f + Math.Abs(spread) / 2f), 0f);
        // Frame 0 is Began, frames 1 to 10 are Moved, and frame 11 is Ended; only Moved frames
        // carry a delta, so the whole move and spread happen across those ten.
        for (int frame = 0; frame < 12; frame++)
        {
            TouchPhase phase = frame == 0 ? TouchPhase.Began : frame == 11 ? TouchPhase.Ended : TouchPhase.Moved;
            Touch[] touches = new Touch[fingers];
            for (int i = 0; i < fingers; i++)
            {
                // Each finger moves move/10 plus ±spread/20 per frame, and over ten frames the gap
                // changes by spread. With spread 100 the gap goes from 200 to 300; with -100 it
                // goes from 200 to 100. Because the start gap uses |spread|, fingers never cross.
                Vector2 delta = phase != TouchPhase.Moved ? Vector2.zero : move / 10f + new Vector2((i * 2 - fingers + 1) * spread / 20f, 0f);
                positions[i] += delta;
                touches[i] = new Touch { position = positions[i], deltaPosition = delta, phase = phase };
            }
            Input.touches = touches;
            Frames(1);
        }
        // Touches are cleared so that frames run by later commands see no fingers.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Every object with its pose, then the fields that the jobs change.
    /// </summary>
    public Dictionary<string, string> State()
    {
        // Keys are object paths plus fixed names below; two objects with the same path share one
        // key and the last one wins.
        Dictionary<string, string> state = new Dictionary<string, string>();
        foreach (GameObject shown in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            Transform t = shown.transform;
            // Each object's value holds its own active flag, its world position, its rotation as
            // Euler angles and its local scale.
            state[Path(t)] = (shown.activeSelf ? "on" : "off") + " position " + t.position + " rotation " + t.rotation.eulerAngles + " scale " + t.localScale;
        }
        state["scene"] = SceneManager.GetActiveScene().name;
        state["mode"] = manager.mode + ", actualMode " + manager.actualMode + ", loading " + manager.loading;
        state["scene buttons interactable"] = string.Join(" ", manager.sceneButton.Select(b => b.interactable));
        state["UI animator"] = string.Join(" ", manager.animatorUI.values.Select(p => p.Key + "=" + p.Value));
        state["canvas"] = "reference " + manager.cScaler.referenceResolution + ", offsetMin " + manager.shared.offsetMin + ", offsetMax " + manager.shared.offsetMax;
        state["orbit"] = "distance " + Text(orbit.distanceFromOrbit) + ", status " + orbit.status + ", control " + orbit.control + ", labels shown " + points.unhidden;
        foreach (ZoomCamera point in points.point)
            state[point.name] = "control " + point.control + ", camera z " + Text(point.pCamera.transform.localPosition.z);
        state["AR bike control"] = arBike.control.ToString();
        state["emission"] = string.Join(" ", bike.motoMaterial.Select(m => m.GetColor("_EmissionColor")));
        // Reports "none" while the manager has no scenografia object.
        state["floor offset"] = manager.scenografia == null ? "none" : manager.scenografia.GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex").ToString();
        // Reads "False" until the photo panel's animator has an "Open" value.
        state["photo panel Open"] = photo.GetComponent<Animator>().values.TryGetValue("Open", out object open) ? open.ToString() : "False";
        return state;
    }

    /// <summary>
    /// Joins names from the root down, for example "OrbitRig/OrbitPoint/OrbitCamera".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    /// <summary>
    /// Two decimals in invariant culture, so 6 becomes "6.00" in every locale.
    /// </summary>
    static string Text(float value) => value.ToString("F2", CultureInfo.InvariantCulture);
}
