/*
 * Makes this object's local rotation follow CameraTrack's pitch and roll, with yaw taken relative
 * to a stored reference heading cameraF. OnEnable snaps to that offset at once. waitOffset then
 * re-reads the heading after half a second and turns on smoothed following after another half
 * second. OnDisable restores the saved rotation and clears both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SmoothRotation : MonoBehaviour
{
    public Transform CameraTrack;
    public Vector3 cameraF;
    public Vector3 offSet;
    public float smoothVel;
    public bool activated;
    public bool centered;

    public Quaternion startRotation;

    private float saveX, saveZ;

       void OnEnable () {
        cameraF = new Vector3(0, CameraTrack.rotation.eulerAngles.y, 0);
        StartCoroutine(waitOffset());
        // Saved before the snap below so OnDisable can put it back.
        startRotation = transform.localRotation;
        saveX = CameraTrack.rotation.eulerAngles.x;
        saveZ = CameraTrack.rotation.eulerAngles.z;
        // Roll between 90 and 270 is shifted by 180, so 200 becomes 20.
        if (saveZ >= 90 && saveZ <= 270)
            saveZ -= 180;
        offSet = new Vector3(CameraTrack.rotation.eulerAngles.x, CameraTrack.rotation.eulerAngles.y - cameraF.y, saveZ);
        transform.localRotation = Quaternion.Euler(offSet);


    }

    private void OnDisable()
    {
        activated = false;
        transform.localRotation = startRotation;
        centered = false;
    }

    IEnumerator waitOffset()
    {
        yield return new WaitForSeconds(0.5f);
        cameraF = new Vector3(0, CameraTrack.rotation.eulerAngles.y, 0);
        yield return new WaitForSeconds(0.5f);
        activated = true;
    }

    // Update is called once per frame
    void Update () {
        if(activated)
        {
            saveX = CameraTrack.rotation.eulerAngles.x;
            saveZ = CameraTrack.rotation.eulerAngles.z;
            if (saveZ >= 90 && saveZ <= 270)
                saveZ -= 180;
            offSet = new Vector3(CameraTrack.rotation.eulerAngles.x, CameraTrack.rotation.eulerAngles.y - cameraF.y, saveZ);
            // Eases toward the offset at a rate set by smoothVel instead of snapping.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(offSet), Time.deltaTime * smoothVel);
            // Re-centers the heading once per enable, and centered blocks repeats until OnDisable
            // clears it.
            if (!centered && saveX > -60 && saveX < 60)
            {
                Recenter();
                centered = true;
            }
        }
	}

    public void Recenter()
    {
        cameraF = new Vector3(0, CameraTrack.rotation.eulerAngles.y, 0);
    }
}
