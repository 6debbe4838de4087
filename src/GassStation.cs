/*
 * Handles refuelling at a gas station trigger. While an object tagged "Bike" stays inside the
 * trigger, the fuel UI is shown. Pressing P while the linked MotorcyclePhysicsWC has under 20 oil
 * shows the gas tool and starts DestroyObj. That coroutine plays the purchase sound, hides the
 * tool and fills oil to 20. Leaving the trigger hides the fuel UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GassStation : MonoBehaviour
{

    public Transform motorcycleTarger;
    /// <summary>
    /// The motorcycle whose oil is checked and refilled here.
    /// </summary>
    public MotorcyclePhysicsWC mtc;
    public GameObject boughtAudio;
    public GameObject fuelUI;
    public GameObject gasTool;

    GameObject go;
	
	// Update is called once per frame
	void FixedUpdate ()
    {
	}

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Bike")
        {
            fuelUI.SetActive(true);

            if (Input.GetKeyDown(KeyCode.P) && mtc.oil < 20)
            {
                gasTool.SetActive(true);
                StartCoroutine("DestroyObj");
            }
        }
    }

    void OnTriggerExit()
    {
        fuelUI.SetActive(false);
    }

    IEnumerator DestroyObj()
    {
        // Each wait lasts a quarter of the spawned clip's length. With a 2 s clip, each step is
        // 0.5 s, and the four steps take about 2 s before oil is set.
        go = Instantiate(boughtAudio, transform.position, Quaternion.identity); yield return new WaitForSeconds(go.GetComponent<AudioSource>().clip.length / 4);
        Destroy(go);
        go = Instantiate(boughtAudio, transform.position, Quaternion.identity); yield return new WaitForSeconds(go.GetComponent<AudioSource>().clip.length / 4);

        go = Instantiate(boughtAudio, transform.position, Quaternion.identity); yield return new WaitForSeconds(go.GetComponent<AudioSource>().clip.length / 4);
        go = Instantiate(boughtAudio, transform.position, Quaternion.identity); yield return new WaitForSeconds(go.GetComponent<AudioSource>().clip.length / 4);
        Destroy(go);
        go = null;
        gasTool.SetActive(false);
        // Fills to the same cap of 20 that the P check compares against.
        mtc.oil = 20;
        StopCoroutine("DestroyObj");
    }

}
