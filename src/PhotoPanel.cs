using UnityEngine;
using UnityEngine.UI;

public class PhotoPanel : MonoBehaviour {
    private Animator photoAnimator;
    // Use this for initialization
    void Start () {
        photoAnimator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OpenCamera()
    {
        // Needs an Animator on this object. The slide itself comes from the Animator's transitions
        // on "Open".
        photoAnimator.SetBool("Open", true);
    }

    public void CloseCamera()
    {
        photoAnimator.SetBool("Open", false);
    }
}
