/*
 * Turns player input into wheel torques, brake torques and steering angles for a vehicle built
 * from WheelColliders, and also handles pausing, stopping and trailer coupling. Each Update syncs
 * the centre of mass, grows the brake torque while braking and computes speed. It then lets
 * usePedals turn keyboard, tilt or pedal flags into speedButtons, steerButtons and engine-braking
 * torque. Unless the body is kinematic, it then shifts gears, derives EngineRPM and applies torque
 * and steering. FrontWheelDrive picks which wheel pair is driven and read for rpm and speed, and
 * Start must run first because it finds the GameMain that usePedals reads every frame.
 */
using UnityEngine;

/// <summary>
/// Drives the truck's wheels from pedal, keyboard or tilt input. Gas and Brake only set flags that
/// usePedals clears every frame, so a held pedal must call them again each frame.
/// </summary>
public class CarControll : MonoBehaviour {
	public GameObject ColliderHelperObject;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public WheelCollider BackLeftWheelMiddle;
	public WheelCollider BackRightWheelMiddle;
	public GameObject BrakeLightLeft1;
	public GameObject BrakeLightLeft2;
	public GameObject BrakeLightRight1;
	public GameObject BrakeLightRight2;
	public GameObject BrakeLightLeft3;
	public GameObject BrakeLightLeft4;
	public GameObject BrakeLightRight3;
	public GameObject BrakeLightRight4;
	/// <summary>
	/// Indexed by CurrentGear in Update and ShiftGears, so it needs at least one entry; Restart
	/// resets the gear to 0.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear;
	public float EngineRPM;
	
	bool bGasPressed;
	bool bBrakePressed;
	bool bSteerLeft;
	bool bSteerRight;
	public bool bUseSteer;
	bool bBreak;
		
	public float speedButtons;
	public float steerButtons;

	public float speed;
	public float brakeTorque;
	public bool bMotorfekEnabled;
	
	public GameObject MessageReceiver;
	bool bPause;
	
	public float EngineTorque = 200.0f;
	public float MaxEngineRPM = 2000.0f;
	public float MinEngineRPM = 200.0f;
	public float BackMaxEngineRPM = -800.0f;
	public float MaxBrake = 80.0f;
	public float BrakeFillSpeed = 1.0f;
	
	public float Motorfek = 25.0f;

	private float AccelerometerUpdateInterval= 1.0f / 60.0f;

	private Vector3 lowPassValue= Vector3.zero;

	/// <summary>
	/// Sign that flips both the drive torque and EngineRPM; with the default -1, driven wheels
	/// turning at -50 rpm in a gear of ratio 4 give EngineRPM 200.
	/// </summary>
	public int TorqueDir = -1;
	
	public bool CameramoveUp;
	Vector3 saveVelocity;
	Vector3 saveAngularVelocity;

	GameMain gMain;
	GameObject lastCloseObject;
	
	float LowPassFilterFactor;
	
	public Vector3 charJoinPos;
	CharacterJoint chJoint;

	public float cutRpm = 500;
	public float revcutRpm = 500;
	public bool bRmpCloseEnabled;
	public float FrontWheelsMaxSteerAngle = 25.0f;
	public float currentTorqe;
	public AudioSource engineSound;
	public float BackWheelsFreeRunningBrakeTorque = 10f;
	public GameObject MassCenter;
	public bool FrontWheelDrive;
	
	private Vector3 mLastAccelerationEvent = Vector3.zero;

	#region JOINER LOGIC	
	/// <summary>
	/// Adds a new CharacterJoint on each call, twisting about local Y with limits 70 degrees either
	/// side of angle, so angle 10 allows -60 to 80; chJoint refers to the latest one, which is the
	/// one RemoveJoiner destroys.
	/// </summary>
	public void CreateJoiner(float angle, GameObject utanfuto)
	{
		chJoint = gameObject.AddComponent<CharacterJoint>();

		chJoint.anchor = charJoinPos;
		chJoint.axis = new Vector3(0, 1, 0);
		chJoint.swingAxis = new Vector3(1, 0, 0);
			
		SoftJointLimit lowLimit = new SoftJointLimit();
		lowLimit.limit = -70.0f + angle;
			
		SoftJointLimit highLimit = new SoftJointLimit();
		highLimit.limit = 70.0f + angle;
			
		chJoint.lowTwistLimit = lowLimit;
		chJoint.highTwistLimit = highLimit;
	
		chJoint.connectedBody = utanfuto.rigidbody;

	}

	public void RemoveJoiner()
	{
		if (chJoint)
		{
			Destroy(chJoint);
		}
	}

	/// <summary>
	/// Each call moves the stored value a fraction LowPassFilterFactor of the way toward the
	/// current accelerometer reading: with factor 0.083, a jump from 0 to 0.6 on x yields about
	/// 0.05 on the first call and nears 0.6 over later calls.
	/// </summary>
	public Vector3 LowPassFilterAccelerometer()
	{
		lowPassValue.x = Mathf.Lerp(lowPassValue.x, Input.acceleration.x, LowPassFilterFactor);
		lowPassValue.y = Mathf.Lerp(lowPassValue.y, Input.acceleration.y, LowPassFilterFactor);
		lowPassValue.z = Mathf.Lerp(lowPassValue.z, Input.acceleration.z, LowPassFilterFactor);

		return lowPassValue;
	}
	#endregion
	
	void Start()
	{
		// Update replaces this every frame with MassCenter's local position, so MassCenter must be
		// assigned.
		rigidbody.centerOfMass = new Vector3(0.0f,-0.5f, 0.5f);
		MessageReceiver = GameObject.Find("Player");
		
		// The object named Player must carry GameMain, which supplies the tilt settings and flags
		// usePedals reads every frame.
		gMain = GameObject.Find("Player").GetComponent<GameMain>();

		LowPassFilterFactor = AccelerometerUpdateInterval / gMain.LowPassKernelWidthInSeconds;
		// Seeding the filter with the current reading keeps the first filtered values from ramping
		// up from zero.
		lowPassValue = Input.acceleration;
	}

	/// <summary>
	/// bBreak asks the next non-kinematic Update to zero the body's motion once its speed is under
	/// 1.
	/// </summary>
	public void Restart()
	{
		CurrentGear = 0;
		bBreak = true;
		
		CameramoveUp = false;
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.WakeUp();
	}
		
	/// <summary>
	/// Runs once per Update before torque is applied: it sets steerButtons, takes speedButtons from
	/// the Vertical axis or ramps it from the Gas and Brake flags, and puts engine-braking
	/// (Motorfek) or brake torque on the driven pair, marking that in bMotorfekEnabled so Update
	/// withholds drive torque.
	/// </summary>
	void usePedals()
	{
		bMotorfekEnabled = false;
		
		if (!gMain.bEnableAccelerator)
		{
			// A nonzero keyboard axis overrides any other steering value; with no key pressed,
			// bUseSteer only clamps the held value to ±1.
			if (Input.GetAxis("Horizontal")!=0)
			{
				steerButtons = Input.GetAxis("Horizontal");
			}
			else if (bUseSteer)
			{
				if (steerButtons>1.0f) steerButtons=1.0f;
				if (steerButtons<-1.0f) steerButtons=-1.0f;
			}
			
			// Without bUseSteer, steering recentres at 1 per second while the engine turns and
			// snaps to 0 within 0.1; from 0.5 at 60 frames per second that takes about 24 frames.
			if (!bUseSteer && steerButtons!=0 && Mathf.Abs(EngineRPM)>5)
			{
				if (steerButtons>0) steerButtons-=Time.deltaTime;
				if (steerButtons<0) steerButtons+=Time.deltaTime;

				if (Mathf.Abs(steerButtons)<=0.1)
				{
					steerButtons = 0;
				}
			}
		}
		else
		{
			// This recomputes the factor every frame while tilt steering is on, as in Start. A
			// width of 0.2 gives (1/60)/0.2, about 0.083.
			LowPassFilterFactor = AccelerometerUpdateInterval / gMain.LowPassKernelWidthInSeconds;
			Vector3 accel = LowPassFilterAccelerometer();
	        
			// dDeviceOrientetion scales the filtered tilt, and the result is published to
			// GameMain.AcceleratorValue.
			steerButtons = (gMain.dDeviceOrientetion * accel.x);
			gMain.AcceleratorValue = steerButtons;
        }


		if (!bBrakePressed && !bGasPressed)
		{
			// With no pedal flag this frame the Vertical axis drives; input opposing the sign of
			// EngineRPM, or no input at all, engages engine braking on the driven pair.
			speedButtons = Input.GetAxis("Vertical");
			
			if (EngineRPM<0.0f && speedButtons>0.0f)
			{
				bMotorfekEnabled = true;
				if (FrontWheelDrive)
				{
					FrontLeftWheel.brakeTorque = Motorfek;
					FrontRightWheel.brakeTorque = Motorfek;
				}
				else
				{
					BackLeftWheel.brakeTorque 	= Motorfek;
					BackRightWheel.brakeTorque 	= Motorfek;
				}
			}
			else if (EngineRPM>0.0f && speedButtons<0.0f)	
			{
				bMotorfekEnabled = true;
				if (FrontWheelDrive)
				{
					FrontLeftWheel.brakeTorque = Motorfek;
					FrontRightWheel.brakeTorque = Motorfek;
				}
				else
				{
					BackLeftWheel.brakeTorque 	= Motorfek;
					BackRightWheel.brakeTorque 	= Motorfek;
				}
				
				// Reverse input while EngineRPM is positive is dropped to 0, so the vehicle brakes
				// instead of reversing until EngineRPM is no longer positive.
				speedButtons = 0.0f;
			}
			else if (speedButtons==0.0f)
			{
				// This flag makes Update release the motor torque and skip clearing brakes this
				// frame, so the engine braking stays applied.
				bMotorfekEnabled = true;
				
				if (FrontWheelDrive)
				{
					FrontLeftWheel.brakeTorque = Motorfek;
					FrontRightWheel.brakeTorque = Motorfek;
				}
				else
				{
					BackLeftWheel.brakeTorque 	= Motorfek;
					BackRightWheel.brakeTorque 	= Motorfek;
				}
			}
			else
			{
				// Only the four main wheels are released here; the middle pair's brake torque
				// keeps whatever value it had.
				FrontLeftWheel.brakeTorque 	= 0.0f;
				FrontRightWheel.brakeTorque 	= 0.0f;
				BackLeftWheel.brakeTorque 	= 0.0f;
				BackRightWheel.brakeTorque 	= 0.0f;
			}
		}
		else
		{

			if (bGasPressed)
			{
				bBreak = false;
				brakeTorque = 0;
				// Gas ramps throttle by 0.1 per frame, so from 0 it reaches the full 1.0 after 10
				// frames.
				speedButtons += 0.1f;

				if (speedButtons > 1.0f) speedButtons = 1.0f;
				if (gMain)
				{
					gMain.bTolat = false;
				}
				

			}
			
			if (bBrakePressed)
			{
				// With positive EngineRPM the brake pedal brakes the driven pair with the torque
				// grown in Update; otherwise it ramps speedButtons toward -1 by 0.1 per frame and
				// flags reversing in GameMain.
				if (EngineRPM>0.0f)
				{
					speedButtons = 0.0f;
					if (gMain)
					{
						gMain.bTolat = false;
					}
					bMotorfekEnabled = true;
					if (FrontWheelDrive)
					{
						FrontLeftWheel.brakeTorque = brakeTorque;
						FrontRightWheel.brakeTorque = brakeTorque;
					}
					else
					{
						BackLeftWheel.brakeTorque = brakeTorque;
						BackRightWheel.brakeTorque = brakeTorque;
					}
				}
				else
				{
					if (gMain)
					{
						gMain.bTolat = true;
					}
					speedButtons-=0.1f;
						
					if (speedButtons<-1) speedButtons = -1;
				}
			}
			else
			{
				// Gas alone drops the accumulated brake torque, so the next braking starts filling
				// from 0.
				brakeTorque = 0.0f;
				bBreak = false;
			}
		}
		
		bGasPressed = false;
		bBrakePressed = false;
		bSteerLeft = false;
		bSteerRight = false;
	}

	public float GetCurrSpeed()
	{
		return speed;
	}

	/// <summary>
	/// Averages the driven pair's rpm, divides by the left wheel's radius and scales: 100 rpm on
	/// wheels of radius 0.5 gives 200, then 200 × 2 × 3.6 × 60 / 500 = 172.8.
	/// </summary>
	void CalculateSpeed()
	{
		//	Get wheel's RPM
		if (FrontWheelDrive)
		{
			float wheelsRpm = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2.0f;
			float currentRpm = (wheelsRpm/FrontLeftWheel.radius);
			speed = currentRpm* 2 * 3.6f * 60 / 500;
		}
		else
		{
			float wheelsRpm = (BackLeftWheel.rpm + BackRightWheel.rpm)/2.0f;
			float currentRpm = (wheelsRpm/BackLeftWheel.radius);
			speed = currentRpm* 2 * 3.6f * 60 / 500;
		}
	}

	/// <summary>
	/// Stores the body's velocities and freezes it as kinematic so OnResumeGame can restore the
	/// motion; the this == null test skips a destroyed component.
	/// </summary>
	void OnPauseGame()
	{
		if (this == null) return;
		saveVelocity = rigidbody.velocity;
		saveAngularVelocity = rigidbody.angularVelocity;
		rigidbody.isKinematic = true;
		bPause = true;
	}

	void OnResumeGame()
	{
		if (this == null) return;
		bPause = false;
		rigidbody.isKinematic = false;
		rigidbody.velocity = saveVelocity;
		rigidbody.angularVelocity = saveAngularVelocity;
		rigidbody.WakeUp();
	}

	/// <summary>
	/// Clears the body's motion and cuts drive torque on the back wheels. It clamps those wheels,
	/// and the middle pair when assigned, with a large brake torque, then makes the body kinematic,
	/// so Update stops after usePedals, and silences the engine audio.
	/// </summary>
	public void StopTractor()
	{
		if (rigidbody.isKinematic)
		{
			rigidbody.isKinematic = false;
		}


		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		BackLeftWheel.motorTorque 	= 0.0f;
		BackRightWheel.motorTorque 	= 0.0f;
			
		if (BackLeftWheelMiddle)
		{
			BackLeftWheelMiddle.motorTorque 	= 0.0f;
			BackRightWheelMiddle.motorTorque 	= 0.0f;
			
			BackLeftWheelMiddle.brakeTorque 	= 900000.0f;
			BackRightWheelMiddle.brakeTorque 	= 900000.0f;
		}

		BackLeftWheel.brakeTorque 	= 900000.0f;
		BackRightWheel.brakeTorque 	= 900000.0f;
		
		rigidbody.isKinematic = true;
		audio.Stop();
	}

	/// <summary>
	/// Undoes StopTractor: releases the back and middle brakes, makes the body dynamic again from
	/// rest and restarts the engine audio.
	/// </summary>
	public void StartTractor()
	{
		BackLeftWheel.motorTorque 	= 0.0f;
		BackRightWheel.motorTorque 	= 0.0f;
			
		if (BackLeftWheelMiddle)
		{
			BackLeftWheelMiddle.motorTorque 	= 0.0f;
			BackRightWheelMiddle.motorTorque 	= 0.0f;
			
			BackLeftWheelMiddle.brakeTorque 	= 0.0f;
			BackRightWheelMiddle.brakeTorque 	= 0.0f;
		}
		
		BackLeftWheel.brakeTorque 	= 0.0f;
		BackRightWheel.brakeTorque 	= 0.0f;

		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		audio.Play();
	}

	void Update()
	{
		if (rigidbody.centerOfMass != MassCenter.transform.localPosition)
			rigidbody.centerOfMass = MassCenter.transform.localPosition;
		
		// Brake torque eases toward MaxBrake while the brake flag is set: from 0, with MaxBrake
		// 80, BrakeFillSpeed 1 and 1/60 s frames, the first frame adds 80/120, about 0.67. This
		// must run before usePedals clears the flag.
		if (bBrakePressed)
		{
			brakeTorque = Mathf.Lerp(brakeTorque, MaxBrake, BrakeFillSpeed * Time.deltaTime / 2.0f);
		}
		
		CalculateSpeed();
		usePedals();
		// A kinematic body, whether paused or stopped, gets no gear, torque or steering updates,
		// though usePedals has already run.
		if (rigidbody.isKinematic)return;
		// After Restart sets bBreak, the first frame with speed under 1 (the int cast turns 0.9
		// into 0) zeroes the body's motion once and clears bBreak.
		if ((int)rigidbody.velocity.magnitude == 0 && bBreak)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			bBreak = false;

			BackLeftWheel.motorTorque 	= 0.0f;
			BackRightWheel.motorTorque 	= 0.0f;
			
			FrontLeftWheel.brakeTorque 	= 0.0f;
			FrontRightWheel.brakeTorque 	= 0.0f;
		
		}
		
		// ShiftGears reads the EngineRPM left from the previous frame, since it is recomputed only
		// below.
		ShiftGears();

		if (FrontWheelDrive)
		{
			EngineRPM = TorqueDir*((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2.0f) * GearRatio[CurrentGear];
		}
		else
		{
			EngineRPM = TorqueDir*((BackLeftWheel.rpm + BackRightWheel.rpm)/2.0f) * GearRatio[CurrentGear];
		}
		
		// Past MaxEngineRPM going forward, or below BackMaxEngineRPM in reverse, throttle is cut
		// for this frame.
		if (EngineRPM>MaxEngineRPM)
		{
			speedButtons = 0;
		}
		if (EngineRPM<BackMaxEngineRPM)
		{
			speedButtons = 0;
		}

        // Pitch rises from 1 with engine speed and is capped at 2: EngineRPM 1000 with
        // MaxEngineRPM 2000 gives 1.5.
        audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
        if (audio.pitch > 2.0f)
        {
            audio.pitch = 2.0f;
        }


		// Drive torque is EngineTorque divided by the gear ratio, times throttle and TorqueDir, so
		// 200 / 4 × (1 × -1) = -50; clearing the driven pair's brakes undoes engine braking from
		// earlier frames.
		if (!bMotorfekEnabled)
		{
			if (FrontWheelDrive)
			{
				currentTorqe =  EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);
				FrontLeftWheel.motorTorque 	= EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);
				FrontRightWheel.motorTorque 	= EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);
			
				FrontLeftWheel.brakeTorque 	= 0.0f;
				FrontRightWheel.brakeTorque 	= 0.0f;
			}
			else
			{
				currentTorqe =  EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);
				BackLeftWheel.motorTorque 	= EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);
				BackRightWheel.motorTorque 	= EngineTorque/GearRatio[CurrentGear] * (speedButtons*TorqueDir);

				BackLeftWheel.brakeTorque 	= 0.0f;
				BackRightWheel.brakeTorque 	= 0.0f;

			}
			

		}
		else
		{
			// While the brakes hold, no drive torque stays on the wheels.
			FrontLeftWheel.motorTorque 	= 0.0f;
			FrontRightWheel.motorTorque 	= 0.0f;
			BackLeftWheel.motorTorque 	= 0.0f;
			BackRightWheel.motorTorque 	= 0.0f;
		}
		
		// Steering input of ±1 turns the front wheels ±FrontWheelsMaxSteerAngle degrees.
		FrontLeftWheel.steerAngle = FrontWheelsMaxSteerAngle * steerButtons;
		FrontRightWheel.steerAngle = FrontWheelsMaxSteerAngle * steerButtons;
	}

	public void ShiftGears() 
	{
		// This picks the lowest-index gear whose wheel rpm × ratio stays under MaxEngineRPM, and
		// keeps the current gear if none does. TorqueDir is applied as in EngineRPM.
		if ( EngineRPM >= MaxEngineRPM ) 
		{
			int AppropriateGear = CurrentGear;
			for ( int i = 0; i < GearRatio.Length; i ++ ) 
			{
				if (FrontWheelDrive)
				{
					if ( TorqueDir*((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2.0f) * GearRatio[i] < MaxEngineRPM ) 
					{
						AppropriateGear = i;
						break;
					}
				}
				else
				{
					if ( TorqueDir*((BackLeftWheel.rpm + BackRightWheel.rpm)/2.0f) * GearRatio[i] < MaxEngineRPM ) 
					{
						AppropriateGear = i;
						break;
					}
				}
				
			}
			
			CurrentGear = AppropriateGear;
		
		}
		
		// The downshift search runs from the last gear down and takes the first whose product
		// exceeds MinEngineRPM, again keeping the current gear if none does.
		if ( EngineRPM <= MinEngineRPM ) 
		{
			int AppropriateGear = CurrentGear;
			
			for ( int j = GearRatio.Length-1; j>=0; j -- ) 
			{
				if (FrontWheelDrive)
				{
					if ( TorqueDir*((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2.0f) * GearRatio[j] > MinEngineRPM ) 
					{
						AppropriateGear = j;
						break;
					}
				}
				else
				{
					if ( TorqueDir*((BackLeftWheel.rpm + BackRightWheel.rpm)/2.0f) * GearRatio[j] > MinEngineRPM ) 
					{
						AppropriateGear = j;
						break;
					}
				}
				
			}
			
			CurrentGear = AppropriateGear;
		
		}
	}
	
	public void Brake()
	{
		bBrakePressed = true;
		bGasPressed = false;
	}
	
	public void GoLeft()
	{
	}
		
	public void GoRight()
	{
	}

	/// <summary>
	/// With negative TorqueDir the press only registers while EngineRPM is below cutRpm; otherwise
	/// it always registers, and either way it cancels a brake press from the same frame.
	/// </summary>
	public void Gas()
	{
		if (TorqueDir<0)
		{
			if (EngineRPM<cutRpm)
			{
				bGasPressed = true;
				bBrakePressed = false;
			}
		}
		else
		{
				bGasPressed = true;
				bBrakePressed = false;
			
		}
	}
	
	/// <summary>
	/// Unlike Brake, this leaves bGasPressed set, so both pedal branches in usePedals can run in
	/// one frame.
	/// </summary>
	void OnBrakePressed()
	{
		bBrakePressed = true;
	}

	void OnTurnLeftPressed()
	{
		bSteerLeft = true;
	}
	
	void OnTurnRightPressed()
	{
		bSteerRight = true;
	}
}
