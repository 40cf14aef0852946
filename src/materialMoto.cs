/*
 * Toggles the emission of a set of materials between black and white, starting all at black in
 * Awake.
 */
using UnityEngine;

public class materialMoto : MonoBehaviour {

    public Material[] motoMaterial;

	// Use this for initialization
	void Awake () {

        for (int i = 0; i < motoMaterial.Length; ++i)
        {
            motoMaterial[i].SetColor("_EmissionColor", Color.black);
        }
	}
	
	
    public void flipFlopEmission()
    {
        for (int i = 0; i < motoMaterial.Length; ++i)
        {
            // Any color other than exact white, not only black, switches to white.
            if (motoMaterial[i].GetColor("_EmissionColor") == Color.white)
            {
                motoMaterial[i].SetColor("_EmissionColor", Color.black);
            }
            else
            {
                motoMaterial[i].SetColor("_EmissionColor", Color.white);
            }
        }

    }
}
