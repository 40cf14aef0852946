/*
 * MoveTo starts a coroutine that runs for about two seconds of frames. Each frame it moves the
 * object a Time.deltaTime * Speed share of the remaining way toward the world origin, and it ends
 * when the time is up whether or not it has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveToExample : MonoBehaviour {

    public float Speed;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public IEnumerator MoveToPosition(Vector3 Position)
    {
        float SlerpTime = 2f;
        while (SlerpTime > 0)
        {
            Debug.Log(SlerpTime);
            transform.position = Vector3.Slerp(transform.position, Position, Time.deltaTime * Speed);

            SlerpTime -= Time.deltaTime;
            yield return null;
        }
        yield return null;
    }

    public void MoveTo(float Position)
    {
        Debug.Log("Daje");
        StartCoroutine(MoveToPosition(Vector3.zero));
    }
}
