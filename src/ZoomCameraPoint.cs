/*
 * Gathers the ZoomCamera components under this object, hides their canvases and cameras at start,
 * and shows or hides all canvases together.
 */
using UnityEngine;

public class ZoomCameraPoint : MonoBehaviour
{
    public bool unhidden;
    public ZoomCamera[] point;

	void Awake () {

        point = GetComponentsInChildren<ZoomCamera>();

        for(int i = 0; i < point.Length; ++i)
        {
            point[i].pCanvas.gameObject.SetActive(false);
            point[i].pCamera.enabled = false;
        }
       
	}
	
	void Update ()
    {
      
	}

    public void Unhide(bool param)
    {
        for(int i = 0; i < point.Length; ++i)
        {
            point[i].pCanvas.gameObject.SetActive(param);
            // Set inside the loop, so with no points the flag keeps its old value.
            unhidden = param;
        }
    }
    
}
