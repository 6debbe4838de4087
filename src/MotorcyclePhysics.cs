using UnityEngine;

public class MotorcyclePhysics : MonoBehaviour
{
	public GameObject steeringStick;
	public AudioClip[] motoEffects;
	public Transform Motorcycle;

	float startingSpeed;
	public float topSpeed;
	bool gassing;

	Animator anim;
	AudioSource audio;



	void Start()
	{
		//Defining the animator
		anim = steeringStick.GetComponent<Animator>();

		if (anim != null)
		{
			Debug.Log("<color=green>Animator Loaded</color> ext:" + steeringStick.name);
		}
		else
		{
			Debug.Log("<color=red>Error: Animator not found ext:</color>" + steeringStick.name);
		}

		//setting the animator as Bool
		anim.SetBool("idle", true);

		//Defining Audio
		audio = GetComponent<AudioSource>();

		if (audio != null)
		{
			Debug.Log("<color=green>Audiosource Loaded</color> ext:" + this.gameObject.name);
		}
		else
		{
			Debug.Log("<color=red>Error: Audiosource not found ext:</color>" + this.gameObject.name);
		}

		//setting the animator as Bool
		anim.SetBool("idle", true);
	}

	void FixedUpdate()
	{
		//sound controller
		AudioController();


		//Gassing Controller
		if (!gassing)
		{
			if (startingSpeed > 0)
			{
				// Speed coasts down at half a unit per second while the throttle is released. Any
				// undershoot is clamped to zero below.
				startingSpeed -= Time.deltaTime / 2;
			}
		}

		//detecting if we are stopping the Gas value
		if (startingSpeed < 0){startingSpeed = 0;}
	}

	void Update()
	{
		//Gassing Controller
		if (gassing)
		{
			if (startingSpeed < topSpeed)
			{
				// Speed builds at the same rate up to topSpeed. The last step can pass topSpeed by
				// up to one frame's increment.
				startingSpeed += Time.deltaTime / 2;
			}
		}
		//Adding force  to the moto for velocity at start
		Gass();

		//MOVMENT UPDATE
		if (Input.GetKey(KeyCode.W)) //Gassing
		{
			gassing = true;
			anim.SetBool("driving", true);
			anim.SetBool("idle", false);
		}

		if (Input.GetKeyUp(KeyCode.W)) //Stop gassing
		{
			gassing = false;
			anim.SetBool("driving", false);
			anim.SetBool("idle", true);
		}

		if (Input.GetKey(KeyCode.A) && startingSpeed > 0)//STEERING LEFT
		{
			// Yaw is applied per frame, not per second, so turn rate depends on frame rate.
			// Steering only works while moving.
			Motorcycle.Rotate(0.0f, -0.85f, 0.0f, Space.World);

			anim.SetBool("steering_right", false);
			anim.SetBool("steering_left", true);

			// DeltaAngle maps the roll into -180..180, so the lean stops at about -4.3 degrees
			// instead of wrapping at 360.
			if (Mathf.DeltaAngle(0f, Motorcycle.eulerAngles.z) > -4.300f)
			{
				Motorcycle.Rotate(0.0f, 0.0f, -0.85f);
			}
		}
		if (Input.GetKeyUp(KeyCode.A)) //Stop Steering left
		{
			anim.SetBool("steering_left", false);
		}

			if (Input.GetKey(KeyCode.D) && startingSpeed > 0)
		{
			Motorcycle.Rotate(0.0f, 0.85f, 0.0f, Space.World); //STEERING RIGHT
			anim.SetBool("steering_right", true);
			anim.SetBool("steering_left", false);

		}
		if (Input.GetKeyUp(KeyCode.D)) //Stop Steering right
		{
			anim.SetBool("steering_right", false);
		}
		
	}

	void Gass()
	{
		//PITCH Controller
		if (!gassing)
		{
			// Keeps engine pitch between 1 at idle and about 2.9 at full throttle.
			if (audio.pitch > 1)
			{
				audio.pitch -= Time.deltaTime;
			}
		}

		if (gassing)
		{
			if (audio.pitch < 2.900f)
			{
				audio.pitch += Time.deltaTime;
			}
		}

		//blocking moto moves backward
		if (startingSpeed > 0)
		{
			// startingSpeed never drops below zero, so the bike only ever moves along minus this
			// object's forward axis.
			Motorcycle.position -= transform.forward * startingSpeed;

		}
	}

	void AudioController()
	{
		// A new idle clip is picked only when the current one has finished. motoEffects must not
		// be empty.
		if (anim.GetBool("idle") && !audio.isPlaying )
		{
			audio.clip = motoEffects[Random.Range(0, motoEffects.Length)];
			audio.Play();

		}
	}
}
