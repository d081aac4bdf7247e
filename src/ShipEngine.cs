using UnityEngine;

/// <summary>
/// Sail-driven ship physics. Each physics step applies thrust, rudder torque, drag, roll and
/// buoyancy, driven by boost and steer, which a subclass sets.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class ShipEngine : MonoBehaviour {
	
	
	public	float		maxSpeed = 10.0f;			// maximum travel speed
	public	float		accel = 100.0f;				// horizontal travel acceleration
	public	float		mobility = 10.0f;			// maximum turn rate
	
	public	float		waterLevel;					// vertical point of water surface
	public	float		draft;						// depth of part submerged
	
	public	float		dragMult = 0.1f;			// quadratic drag
	public	float		waterFriction = 200.0f;		// sideways friction

	public	ParticleEmitter		waterTrail;			// set this to the ship trail's emitter

	public	float		minSpeedToTrailing;		// minimum speed to apply traling

	// ADDITIONAL
	// Roll ship/shipMesh controls
	public	float		forwardRoll;		// Момент накренивания корабля при переднем ходе
	public	float		backRoll;			// Момент накренивания корабля при заднем ходе
	public	float		sidewayRoll;		// Момент накренивания корабля при повороте
	// Центр масс
	public	Transform	centerOfMass;		// Трансформ центра масс
	// Ship mesh
	public	Transform	shipMeshTform;		// Трансформ корпуса корабля
	Vector3 startShipMeshEuler;				// Начальный вращения корпуса

	protected float boost;
	protected float steer;
	
	
	protected Transform tform;
	protected Rigidbody rbody;
	private Vector3 relativeVelocity = new Vector3(0.0f, 0.0f, 0.0f);


	protected virtual void Start () {
		// cache funtions call
		tform = transform;
		rbody = GetComponent<Rigidbody>();
		// shipMeshTform must be assigned. Every roll target below is an offset from this starting
		// pose.
		startShipMeshEuler = shipMeshTform.localEulerAngles;

		// set center of mass (if it has been set)
		if (centerOfMass)
		{
			rbody.centerOfMass = centerOfMass.localPosition;
		}

		//Установка бонусов выбранного корабля
		maxSpeed *= ShopPanelChoiceBih.ShipIndicators.statShipIndicators.ms;

	}

	// Обработка крена
	protected virtual void UpdateRoll()
	{
		//Крен
		if (boost > 0f)
        {
			
			// Using Time.deltaTime as the Lerp factor eases toward the target rather than taking a
			// fixed time. Since steer stays within -1..1, the sideways roll reaches at most half
			// of sidewayRoll: with sidewayRoll 10 and steer 1, z tilts by -5.
			shipMeshTform.localRotation = Quaternion.Lerp(shipMeshTform.localRotation, Quaternion.Euler(startShipMeshEuler.x - forwardRoll, startShipMeshEuler.y, startShipMeshEuler.z - sidewayRoll * (steer*0.5f)), Time.deltaTime);

		}
		else if (boost < 0f)
		{
			
			shipMeshTform.localRotation = Quaternion.Lerp(shipMeshTform.localRotation, Quaternion.Euler(startShipMeshEuler.x + backRoll, startShipMeshEuler.y, startShipMeshEuler.z - sidewayRoll * (steer * 0.5f)), Time.deltaTime);

		}
		else
		{
			shipMeshTform.localRotation = Quaternion.Lerp(shipMeshTform.localRotation, Quaternion.Euler(startShipMeshEuler.x, startShipMeshEuler.y, startShipMeshEuler.z - sidewayRoll * (steer * 0.5f)), Time.deltaTime);
		}

		//Крен корабля
		tform.rotation = Quaternion.Lerp(tform.rotation, Quaternion.Euler(0f, tform.eulerAngles.y, 0f), Time.deltaTime);

	}

	/// <summary>
	/// relativeVelocity must be refreshed first, because UpdateSail reads it.
	/// </summary>
	protected virtual void FixedUpdate () {

		relativeVelocity = tform.InverseTransformDirection(rbody.velocity);
		
		UpdateSail();
		UpdateSteering();
		UpdateDrag();
		UpdateRoll();
		ApplyGravity();

		//Сопротивлнение боковому перемещению
		Vector3 forceAntiSideward = Vector3.Project(rbody.velocity, transform.right);
		// At a 0.02 s fixed step, 50 × 0.02 = 1, so the sideways component is cancelled in about
		// one step. A larger multiplier would overshoot and reverse it.
		rbody.AddForce(-forceAntiSideward * 50.0f, ForceMode.Acceleration);
    }

	protected virtual void UpdateSail () {

		// acceleration & friction
		float	forceAccel = accel * rbody.mass * boost * Mathf.Clamp(WindDetector.windK, 0.4f, 1f) * Time.deltaTime;
		float	sidewiseFric = waterFriction * rbody.mass * Time.deltaTime;

		// This compares the full velocity, including vertical, and only stops adding thrust.
		// Coasting can still carry the ship slightly above maxSpeed.
		if (rbody.velocity.magnitude < maxSpeed)
		{
			rbody.AddForce(tform.forward * forceAccel);
		}


		// counter sideward velocity
		Vector3 counterFriction = -rbody.velocity.normalized * sidewiseFric * (relativeVelocity.magnitude * 0.1f);
		rbody.AddForce(counterFriction);
	}


	protected virtual void UpdateSteering () {
		// yawing force
		rbody.AddTorque(mobility * (steer*3f) * tform.up * Mathf.Clamp(WindDetector.sailsK, 0.3f, 1f) * Time.deltaTime, ForceMode.Acceleration);
	}
	
	protected virtual void UpdateDrag (){
		// horizontal drag for the brakes
		rbody.AddForce(-tform.right * relativeVelocity.x * dragMult);
	}

	protected virtual void ApplyGravity()
	{
		// if immersed in water surface, negate the gravity and apply push force upward
		float	deltaLevel = 0;
		if (tform.position.y < waterLevel)
		{
			// Below waterLevel the ratio is clamped to 2..3, so the push is 2 to 3 times the
			// weight. Above the water it is zero. Example: waterLevel 0, draft 1, y -0.5 gives
			// 0.5, which clamps to 2.
			deltaLevel = Mathf.Abs((waterLevel - tform.position.y) / (waterLevel - Mathf.Abs(draft)));
			deltaLevel = Mathf.Clamp(deltaLevel, 2, 3);
		}
		rbody.AddForce(-Physics.gravity * rbody.mass * deltaLevel);
	}

	protected virtual void ApplyGravityPoints()
	{
	}
}
