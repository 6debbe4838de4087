/*
 * First-person walking through a CharacterController. Each frame the player moves by the Vertical
 * and Horizontal axes times speed, plus a constant downward -9.81, all turned by the current yaw.
 * Mouse X turns the body, and R shows the Cigarette object for 7.13 real seconds when it is
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    public float speed;
    public float sensitivity;

    private CharacterController player;

    /// <summary>
    /// Used as a fixed downward speed that never accumulates, so the player always falls at 9.81
    /// units per second.
    /// </summary>
    private float gravity = -9.81f;

    private float moveFB;
    private float moveLR;

    private float rotX;
    private float rotY;

    public GameObject Cigarette;
    // Use this for initialization
    void Start ()
    {
        player = this.GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        moveFB = Input.GetAxis("Vertical") * speed;
        moveLR = Input.GetAxis("Horizontal") * speed;

        rotX = Input.GetAxis("Mouse X") * sensitivity;
        rotY = Input.GetAxis("Mouse Y") * sensitivity;

        Vector3 movement = new Vector3(moveLR, gravity, moveFB);

        transform.Rotate(0, rotX, 0);
        // Rotating the vector by the body's rotation makes forward input follow the facing
        // direction, while the gravity term stays along y.
        movement = transform.rotation * movement;

        player.Move(movement * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.R) && Cigarette.active == false)
        {
            StartCoroutine("CigaretteEnum");
        }
    }

    IEnumerator CigaretteEnum()
    {
        Cigarette.SetActive(true);
        yield return new WaitForSecondsRealtime(7.13f);
        Cigarette.SetActive(false);

        StopCoroutine("CigaretteEnum");
    }
}
