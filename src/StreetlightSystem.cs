/*
 * Alternates a traffic light between green and red. ChangeGreen waits waitTime real seconds and
 * flips isGreen, and FixedUpdate restarts it whenever stopped is set. Only the light object
 * matching isGreen is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StreetlightSystem : MonoBehaviour
{
    public float waitTime;

    public GameObject Greenlight;

    public GameObject RedLight;

    public bool isGreen;

    public bool stopped;

    void Start ()
    {
        StartCoroutine("ChangeGreen");

    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        if (stopped == true)
        {
            StartCoroutine("ChangeGreen");

        }

        if (isGreen)
        {
            RedLight.SetActive(false);
            Greenlight.SetActive(true);
        }

        if (!isGreen)
        {
            RedLight.SetActive(true);
            Greenlight.SetActive(false);
        }

    }

    IEnumerator ChangeGreen()
    {
        // Cleared at the start so FixedUpdate doesn't launch another cycle during the wait.
        stopped = false;


        yield return new WaitForSecondsRealtime(waitTime);
        isGreen = !isGreen;
        
        stopped = true;
        StopCoroutine("ChangeGreen");

    }
}
