/*
 * Drives a motorcycle through two WheelColliders on a Rigidbody. Update reads E to start or stop
 * the engine, W to throttle, S to brake and A/D to steer. FixedUpdate burns fuel, writes the gear
 * and fuel text, levels the body, and switches the driving UI, camera and player body with
 * isDriving. Forward throttle makes the rear wheel's motorTorque more negative down to
 * -maxMotorTorque, while reverse raises it toward 1000, so negative torque means forward. In this
 * class canDrive is set true only when StartEngine finishes, and cleared when the engine is
 * switched off or oil reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MotorcyclePhysicsWC : MonoBehaviour
{
	/// <summary>
	/// Used as a magnitude: forward throttle pushes motorTorque down toward its negative.
	/// </summary>
	public  float maxMotorTorque;
	public float maxSteeringAngle;

	public WheelCollider FontWheel;
	public WheelCollider BackWheel;
	public Transform WheelTransformF;
	public Transform WheelTransformB;
	public Transform SteeringStick;
	public Vector3 CenterOfMass;

	public Rigidbody rigid;

	public AudioClip motorSound;
	public AudioClip startSound;
	AudioSource audio;

	public Text gearbox;

	public bool canDrive; // is the person can drive the vehicles?

	bool steering;
	bool gassing;

    float shake = 0f;

    float shakeAmount = 0f;

    public GameObject gearUI;
    public GameObject mainCamera;
    public GameObject playerBody;
    public GameObject Wagon;


    public bool isDriving;

    public string[] hitTagList;
    public AudioClip[] hitAudioList;

    /// <summary>
    /// Fuel in litres as shown in oilText. GassStation sets it back to 20.
    /// </summary>
    public float oil;

    public Text oilText;

    /// <summary>
    /// While true, the per-step fuel drain in FixedUpdate is skipped; only UseOil sets it.
    /// </summary>
    bool usingOil;

    public float brakeTorque;

	/// <summary>
	/// True shows F, false shows B; LeftShift and LeftControl switch it.
	/// </summary>
	bool forwardGear = true;
	void Start()
	{
		audio = GetComponent<AudioSource>();
		rigid = GetComponent<Rigidbody>();

		rigid.centerOfMass = CenterOfMass;

		// Each wheel gets 1% of the body mass, so a 200 kg body gives 2 kg wheels.
		FontWheel.mass = rigid.mass * 0.01f;
		BackWheel.mass = rigid.mass * 0.01f;

    }

	void FixedUpdate()
	{
        if (!isDriving)
        {
            // When not ridden, the bike is held still every physics step.
            rigid.velocity = Vector3.zero;
        }

        oilText.text = "Fuel: "+ Mathf.Round(oil).ToString() + "L";

        // Upward velocity is zeroed each step while downward velocity is kept, so the bike can
        // fall but never gains height from physics.
        if (rigid.velocity.y > 0)
        {
            rigid.velocity = new Vector3(rigid.velocity.x, 0, rigid.velocity.z);
        }
        // This repeats every step while fuel is empty, so StopEngine lowers the pitch step by step
        // until it reaches 1, then stops the sound and the torque.
        if (oil <= 0)
        {
            audio.pitch = 0;
            canDrive = false;
            StopEngine();
        }
        if (isDriving)
        {

            // Fuel drains only under strong forward torque, at 1/25 L per second. That is 0.04
            // L/s, so 20 L lasts 500 s of hard throttle.
            if (BackWheel.motorTorque < -1200 && !usingOil)
            {
                oil -= Time.deltaTime / 25;
            }

            // Slerps toward a rotation that keeps only yaw, pulling pitch and roll back to level
            // at 5 times deltaTime per step.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * 5f);


            // Changing gear zeroes the rear torque, so throttle builds from 0 in the new
            // direction.
            if (Input.GetKeyDown(KeyCode.LeftControl))
			{
				forwardGear = false;
				BackWheel.motorTorque = 0;
			}
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                forwardGear = true;
                BackWheel.motorTorque = 0;
            }

            // N is written first and then overwritten by F or B when the engine runs, so N shows
            // only while canDrive is false.
            if (forwardGear == true || (forwardGear == false && !canDrive))
			{
				gearbox.text = "N";
			}

			if (forwardGear == true && canDrive)
			{
				gearbox.text = "F";
			}

			if (forwardGear == false && canDrive)
			{
				gearbox.text = "B";
			}


            // While driving, if any of these is inactive, all four are activated, including the
            // fuel text.
            if (gearUI.active == false || mainCamera.active == false || playerBody.active == false)
            {
                gearUI.SetActive(true);
                oilText.gameObject.SetActive(true);
                mainCamera.SetActive(true);
                playerBody.SetActive(true);
            }





        }

       else if (gearUI.active == true || mainCamera.active == true || playerBody.active == false)
        {

            // When not driving, the gear UI, fuel text, camera and player body are switched off.
            gearUI.SetActive(false);
            oilText.gameObject.SetActive(false);
            mainCamera.SetActive(false);
            playerBody.SetActive(false);
        }

	}

	void Update()
	{
		if (isDriving)
		{
            // With throttle released, negative torque creeps back toward 0 at 200 per second;
            // going from -2000 to 0 takes 10 s.
            if (!gassing)
            {
                if (BackWheel.motorTorque < 0)
                {
                    BackWheel.motorTorque += Time.deltaTime * 200;
                }
                

                if (canDrive)
                {
                    // Light idle shake only while the engine runs.
                    ShakeCamera(0.002f);
                }

            }

            // E starts StartEngine when the engine is off. The next check can't fire in the same
            // frame, because canDrive only turns true after the coroutine's 2.13 s wait.
            if (!canDrive && Input.GetKeyDown(KeyCode.E))
            {
                StartCoroutine("StartEngine");
            }

            if (canDrive && Input.GetKeyDown(KeyCode.E))
            {
                StopEngine();
                canDrive = false;
                // Switching the engine off applies brakeTorque to both wheels.
                FontWheel.brakeTorque = brakeTorque;
                BackWheel.brakeTorque = brakeTorque;
            }

            // With the engine off, StopEngine runs each frame while pitch is above 1, winding the
            // sound down.
            if (!canDrive)
            {
                if (audio.pitch > 1f)
                {
                    StopEngine();
                }
            }

            if (canDrive)
			{

                // Holding S zeroes drive torque and adds brakeTorque to the front wheel every
                // frame, so front braking keeps growing until W resets it to 0.
                if (Input.GetKey(KeyCode.S))
                {
                    BackWheel.motorTorque = 0;
                    FontWheel.brakeTorque += brakeTorque;
                }

                if (forwardGear == false)//BACKWARD
				{
					if (Input.GetKey(KeyCode.W))
					{
						gassing = true;

                        // We cant brake if w is pressed
						FontWheel.brakeTorque = 0;
						BackWheel.brakeTorque = 0;

                        ShakeCamera(0.005f);

                        if (audio.pitch < 3)
						{
							audio.pitch += Time.deltaTime;
						}
						// Reverse adds 5 per frame up to 1000. Any forward (negative) torque left
						// from the other gear jumps straight to 0 on the next check.
						if (BackWheel.motorTorque < 1000)
						{
							BackWheel.motorTorque += 5;
						}
						if (BackWheel.motorTorque < 0)
						{
							BackWheel.motorTorque = 0;
						}

					}

				}

				if (Input.GetKey(KeyCode.W) && forwardGear == true)//FORWARD
				{
					gassing = true;

                    FontWheel.brakeTorque = 0;
                    BackWheel.brakeTorque = 0;

                    if (audio.pitch < 3)
					{
						audio.pitch += Time.deltaTime;
					}


                    // Forward adds -20 per frame until it reaches -maxMotorTorque. For example,
                    // with 3000 it takes 150 frames, about 2.5 s at 60 fps.
                    if (BackWheel.motorTorque > -maxMotorTorque)
                    {
                        BackWheel.motorTorque -= 20;
                    }
                    


                    // The shake is 0.005 for torque between 0 and -2000 and 0.0035 below -2000.
                    // Exactly -2000 gets none.
                    if (BackWheel.motorTorque < 0 && BackWheel.motorTorque > -2000)
                    {
                        ShakeCamera(0.005f);
                    }
                    if (BackWheel.motorTorque < -2000)
                    {
                        ShakeCamera(0.0035f);
                    }
                    
                    // Positive torque left from reverse is cleared, so forward gear never pushes
                    // backward.
                    if (BackWheel.motorTorque > 0)
					{
						BackWheel.motorTorque = 0;
					}

                }

				//PITCH CONTROLLER
				if (Input.GetKeyUp(KeyCode.W))
				{
					gassing = false;
				}
				// Pitch falls by deltaTime per second toward 1 whenever W isn't held, and rises up
				// to 3 while it is.
				if (audio.pitch > 1f)
				{
					if (!Input.GetKey(KeyCode.W))
					{
						audio.pitch -= Time.deltaTime;
					}
				}


				//STERING
				if (Input.GetKey(KeyCode.A))
				{
                    // Steering works only while the rear brake is off. steerAngle moves 0.4 per
                    // frame, up to maxSteeringAngle, and the stick turns less when Wagon is
                    // active.
                    if (FontWheel.steerAngle > -maxSteeringAngle)
                    {
                        if (BackWheel.brakeTorque <= 0)
                        {
                            steering = true;
                            FontWheel.steerAngle -= 0.4f;
                            if (!Wagon.active)
                            {
                                SteeringStick.Rotate(0f, 0f, -0.2f);
                            }

                            if (Wagon.active)
                            {
                                SteeringStick.Rotate(0f, 0f, -0.04f);
                            }

                        }
                    }
                }


				if (Input.GetKey(KeyCode.D))
				{
                    if (FontWheel.steerAngle < maxSteeringAngle)
                    {
                        if (BackWheel.brakeTorque <= 0)
                        {
                            steering = true;
                            FontWheel.steerAngle += 0.4f;
                            if (SteeringStick.localRotation.z < 25 && Wagon.active)
                            {
                                SteeringStick.Rotate(0f, 0f, 0.07f);
                            }
                            if (SteeringStick.localRotation.z < 25 && !Wagon.active)
                            {
                                SteeringStick.Rotate(0f, 0f, 0.2f);
                            }
                        }
                    }
                }

				// Releasing either steering key snaps the front wheel straight at once.
				if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.A))
				{
                    steering = false;

                    if (FontWheel.steerAngle != 0)
                    {
                        FontWheel.steerAngle = 0;
                    }
                }

				// When not steering, the stick rotates back 0.5 per frame toward centre.
				if (SteeringStick.localRotation.z > 0)
				{
                    if (!steering)
                    {
                        SteeringStick.Rotate(0f, 0f, -0.5f);
                    }
                }

                if (SteeringStick.localRotation.z < 0)
                {
                    if (!steering)
                    {
                        if (SteeringStick.localRotation.z < 0.1f)
                        {
                            SteeringStick.Rotate(0f, 0f, 0.5f);
                        }
                    }
                }


				// The wheel meshes spin 25 degrees per frame about X while forward torque is
				// applied; they don't spin in reverse.
				if (BackWheel.motorTorque < 0)
				{
					WheelTransformF.Rotate(-25, 0, 0);
					WheelTransformB.Rotate(-25, 0, 0);
				}
            }
		}
	}


    /// <summary>
    /// Plays startSound at pitch 1 for 2.13 real seconds, then switches to motorSound. Driving
    /// input is accepted only after canDrive is set at the end.
    /// </summary>
    IEnumerator StartEngine()
    {
        yield return null;
        audio.pitch = 1f;
        audio.clip = startSound;
        audio.Play();
        yield return new WaitForSecondsRealtime(2.13f);
        audio.Stop();
        audio.clip = motorSound;
        audio.Play();
        StopCoroutine("StartEngine");
        canDrive = true;
    }
    /// <summary>
    /// Each call lowers the pitch by one frame's deltaTime. The sound stops and rear torque is
    /// zeroed only once the pitch reaches 1, so callers repeat it across frames.
    /// </summary>
    void StopEngine()
    {
        audio.pitch -= Time.deltaTime;
        if (audio.pitch <= 1)
        {
            audio.Stop();
            BackWheel.motorTorque = 0;
        }
    }



    void RotStick()
    {
        
    }


    /// <summary>
    /// Offsets the camera by a random point within a circle of radius shakePwr in x and y. The
    /// offset is added to the current position, so successive calls build on each other.
    /// </summary>
    public void ShakeCamera(float shakePwr)
    {
        shakeAmount = shakePwr;
        Vector2 shake = Random.insideUnitCircle * shakeAmount;
        mainCamera.transform.position = new Vector3(mainCamera.transform.position.x + shake.x, mainCamera.transform.position.y + shake.y, mainCamera.transform.position.z);
    }

    /// <summary>
    /// Sets usingOil for 20 real seconds, which pauses the FixedUpdate drain, then removes 1 L if
    /// any fuel remains.
    /// </summary>
    IEnumerator UseOil()
    {
        usingOil = true;
        yield return new WaitForSecondsRealtime(20);
        if (oil > 0)
        {
            oil = oil - 1;
        }
        StopCoroutine("UseOil");
        usingOil = false;
    }


    void OnCollisionEnter(Collision col)
    {
        // For each tag in hitTagList that matches, a random clip from hitAudioList plays at the
        // other object's position, and both wheels' torque and the body's velocity are zeroed. A
        // tag listed twice triggers this twice.
        foreach(string item in hitTagList)
        {
            if (col.collider.tag == item)
            {
                AudioSource.PlayClipAtPoint(hitAudioList[Random.RandomRange(0, hitAudioList.Length)], col.transform.position);

                BackWheel.motorTorque = 0;
                FontWheel.motorTorque = 0;
                rigid.velocity = Vector3.zero;
            }
            
        }

    }



}
