/*
 * Drives a motorcycle rig of linked rigidbodies from boolean input flags set by other scripts.
 * FixedUpdate turns accelerate and brake into wheel torque and left or right into body torque.
 * Update tracks flips, engine audio, exhaust rate and the boost countdown. Ground contact comes in
 * through frontGround and rearGround, and FixedUpdate folds these into onGround and inAir, telling
 * MenuManager only when the state changes. Crashed frees the rider ragdoll and clears
 * isControllable, and after that neither loop applies input.
 */
using System.Collections;
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour
{
	private float fixedTime;

	/// <summary>
	/// Set by Crashed along with crashed, and the wheel collision script checks it so later bomb or
	/// hurdle hits are skipped.
	/// </summary>
	public bool crash;

	public bool crashed;

	public bool isControllable = true;

	public bool frontGround;

	public bool rearGround;

	/// <summary>
	/// Holds the last reported state, so OnGround and OffGround fire once per change and not on
	/// every physics step.
	/// </summary>
	public bool onGround;

	public bool inAir;

	public Rigidbody body;

	public Rigidbody rider;

	public Rigidbody frontFork;

	public Rigidbody frontWheel;

	public Rigidbody rearFork;

	public Rigidbody rearWheel;

	public ParticleSystem exhaustParticle;

	private ParticleSystem.EmissionModule exhaustParticleEM;

	public static Motorcycle_Controller Instance;

	/// <summary>
	/// Spin cap for both wheels and the base of every torque and pitch calculation.
	/// </summary>
	public float speed = 60f;

	public float groundedWeightFactor = 20f;

	public float inAirRotationSpeed = 10f;

	public float wheelieStrength = 15f;

	private RaycastHit hit;

	/// <summary>
	/// Multiplier on speed, where 1 means no boost.
	/// </summary>
	private float _BoostAmount = 1f;

	public AudioSource _IdleAudio;

	public AudioSource _ThrottleAudio;

	private float pitch;

	/// <summary>
	/// Set when roll passes 210–220 degrees, and cleared into flipbool once the bike comes back
	/// near upright.
	/// </summary>
	private bool flip;

	public bool accelerate;

	public bool brake;

	public bool left;

	public bool right;

	public bool leftORright;

	public bool crouch;

	private float _SpeedBoostTimer;

	public static bool flipbool;

	private void Awake()
	{
		Instance = this;
	}

	private IEnumerator Start()
	{
		accelerate = false;
		brake = false;
		left = false;
		right = false;
		leftORright = false;
		crouch = false;
		Input.multiTouchEnabled = true;
		crash = false;
		crashed = false;
		isControllable = true;
		CameraController.Instance._Target = body.transform;
		// The wheels overlap the body collider, so their contacts are ignored, and the
		// Ragdoll–Motorcycle layer pair stays apart until Crashed lifts this.
		Physics.IgnoreCollision(frontWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
		Physics.IgnoreCollision(rearWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Ragdoll"), true);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Motorcycle"), true);
		frontWheel.maxAngularVelocity = speed;
		rearWheel.maxAngularVelocity = speed;
		// The wheels start frozen; accelerate or brake unfreezes the rear.
		frontWheel.freezeRotation = true;
		rearWheel.freezeRotation = true;
		exhaustParticleEM = exhaustParticle.emission;
		yield return new WaitForSeconds(1f);
	}

	private void Update()
	{
		if (isControllable)
		{
			// For example, a roll of 215 sets flip, and a later 10 or 330 counts one flip.
			if (body.rotation.eulerAngles.z > 210f && body.rotation.eulerAngles.z < 220f)
			{
				flip = true;
			}
			if (body.rotation.eulerAngles.z > 320f && flip)
			{
				flip = false;
				flipbool = true;
			}
			if (body.rotation.eulerAngles.z < 30f && flip)
			{
				flip = false;
				flipbool = true;
			}
			
			if (crashed)
			{
				_IdleAudio.volume = 0f;
				_ThrottleAudio.volume = 0f;
			}
			else if (accelerate)
			{
				// Pitch grows with the square of rear-wheel spin. At 30 rad/s: 900/60 = 15, and
				// times a 0.02 s frame that is 0.3, giving 1.3 after the clamp to 1–1.5.
				pitch = rearWheel.angularVelocity.sqrMagnitude / speed;
				pitch *= Time.deltaTime;
				pitch = Mathf.Clamp(pitch + 1f, 1f, 1.5f);
				_IdleAudio.volume = 0f;
				_ThrottleAudio.volume = 1f;
				_ThrottleAudio.pitch = pitch;
			}
			else
			{
				// Off throttle, pitch falls 2 per second, so it drops from 1.5 to 1 in 0.25 s.
				pitch = Mathf.Clamp(pitch - Time.deltaTime * 2f, 1f, 1.5f);
				_IdleAudio.volume = 0.2f;
				_ThrottleAudio.volume = 0.5f;
				_ThrottleAudio.pitch = pitch;
			}
			if (_SpeedBoostTimer > 0f)
			{
				// Counts down from the 2 s set by Boost, and when it hits zero the normal cap
				// comes back.
				_SpeedBoostTimer -= Time.deltaTime;
				if (_SpeedBoostTimer <= 0f)
				{
					BoostOver();
				}
			}
		}
		else
		{
			// Forces the input flags off each frame while uncontrollable.
			accelerate = false;
			brake = false;
			left = false;
			right = false;
			leftORright = false;
		}
		if (accelerate)
		{
			exhaustParticleEM.rateOverTime = 20f;
		}
		else
		{
			exhaustParticleEM.rateOverTime = 1f;
		}
	}

	/// <summary>
	/// Each call restarts the full 2 s and replaces the amount. For example, amount 1.5 with speed
	/// 60 gives caps and torque limits of 90.
	/// </summary>
	public void Boost(float amount)
	{
		MenuManager.Instance.PlayBoostSound();
		_SpeedBoostTimer = 2f;
		_BoostAmount = amount;
		frontWheel.maxAngularVelocity = speed * _BoostAmount;
		rearWheel.maxAngularVelocity = speed * _BoostAmount;
	}

	private void BoostOver()
	{
		_BoostAmount = 1f;
		frontWheel.maxAngularVelocity = speed;
		rearWheel.maxAngularVelocity = speed;
	}

	/// <summary>
	/// The crashed guard makes repeat calls do nothing. The rider's rigidbodies become dynamic and
	/// are thrown with five times the body's velocity and spin.
	/// </summary>
	public void Crashed()
	{
		if (!crashed)
		{
			if (Instance != null)
			{
				Instance.crash = true;
			}
			CameraController.Instance._Target = null;
			foreach (Rigidbody ragdollPart in rider.GetComponentsInChildren<Rigidbody>())
			{
				ragdollPart.isKinematic = false;
				ragdollPart.constraints = RigidbodyConstraints.None;
				ragdollPart.interpolation = RigidbodyInterpolation.Interpolate;
				ragdollPart.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			}
			rider.velocity = body.velocity * 5f;
			rider.angularVelocity = body.angularVelocity * 5f;
			body.constraints = RigidbodyConstraints.None;
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Ragdoll"), LayerMask.NameToLayer("Motorcycle"), false);
			isControllable = false;
			crashed = true;
			MenuManager.Instance.Crashed();
			frontWheel.freezeRotation = true;
			rearWheel.freezeRotation = true;
			_IdleAudio.volume = 0f;
			_ThrottleAudio.volume = 0f;
		}
	}

	public void UnFreezeWheels()
	{
		frontWheel.freezeRotation = false;
		rearWheel.freezeRotation = false;
	}

	private void FixedUpdate()
	{
		if (!isControllable)
		{
			return;
		}
		if (accelerate)
		{
			// Torque is added only while the wheel spins below the limit. Negative z drives the
			// wheel and positive z brakes it.
			if (frontWheel.angularVelocity.magnitude < speed * _BoostAmount)
			{
				frontWheel.AddTorque(new Vector3(0f, 0f, -speed * _BoostAmount * Time.fixedDeltaTime), ForceMode.Impulse);
			}
			rearWheel.freezeRotation = false;
			if (rearWheel.angularVelocity.magnitude < speed * _BoostAmount)
			{
				// The rear gets 0.8 of the front's impulse, or 0.4 when the front has no contact.
				// With the defaults and a 0.02 s step, that is front 1.2 and rear 0.96 or 0.48.
				float rearShare = 0.8f;
				if (!frontGround)
				{
					rearShare = 0.4f;
				}
				rearWheel.AddTorque(new Vector3(0f, 0f, -speed * _BoostAmount * Time.fixedDeltaTime * rearShare), ForceMode.Impulse);
			}
		}
		else if (brake)
		{
			// Braking uses half the strength and half the limit, which is 0.6 per step below 30
			// rad/s with the defaults.
			if (frontWheel.angularVelocity.magnitude < speed / 2f * _BoostAmount)
			{
				frontWheel.AddTorque(new Vector3(0f, 0f, speed * _BoostAmount * Time.fixedDeltaTime * 0.5f), ForceMode.Impulse);
			}
			rearWheel.freezeRotation = false;
			if (rearWheel.angularVelocity.magnitude < speed / 2f * _BoostAmount)
			{
				rearWheel.AddTorque(new Vector3(0f, 0f, speed * _BoostAmount * Time.fixedDeltaTime * 0.5f), ForceMode.Impulse);
			}
		}
		if (left)
		{
			if (!inAir)
			{
				body.AddTorque(new Vector3(0f, 0f, groundedWeightFactor * Time.fixedDeltaTime));
				// Pushes along body up at a point half a unit below the front wheel, scaled by
				// squared velocity, so the front lifts harder at higher speed.
				body.AddForceAtPosition(body.transform.up * wheelieStrength * body.velocity.sqrMagnitude * Time.fixedDeltaTime, new Vector3(frontWheel.position.x, frontWheel.position.y - 0.5f, body.transform.position.z));
			}
			else
			{
				body.AddTorque(new Vector3(0f, 0f, inAirRotationSpeed * Time.fixedDeltaTime));
			}
		}
		else if (right)
		{
			if (!inAir)
			{
				body.AddTorque(new Vector3(0f, 0f, -groundedWeightFactor * Time.fixedDeltaTime));
			}
			else
			{
				body.AddTorque(new Vector3(0f, 0f, -inAirRotationSpeed * Time.fixedDeltaTime));
			}
		}
		// Contact on either wheel counts as grounded.
		if (frontGround || rearGround)
		{
			if (!onGround)
			{
				onGround = true;
				MenuManager.Instance.OnGround();
			}
			inAir = false;
		}
		else
		{
			if (onGround)
			{
				onGround = false;
				MenuManager.Instance.OffGround();
			}
			inAir = true;
		}
	}
}
