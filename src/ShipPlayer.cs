/*
 * Turns player input into the base engine's boost and steer each frame, and halts the ship when it
 * hits something close ahead.
 */
using UnityEngine;
public class ShipPlayer : ShipEngine {
	
	private Rect brakeRect;
	private Rect accelRect;
    public bool AI;
	public int ccp;
	private int pcp;
	private int GearBox;
	public GUIStyle buttonStyle;
	public RaycastHit hit;
	public bool gogogo;
	public BoatController MainScr;

	
	protected override void Start ()
	{
		base.Start ();

	}


	private void OnCollisionEnter(Collision collision)
	{
		if (!collision.gameObject.CompareTag("ECore") && !collision.gameObject.CompareTag("PCore"))
		{
			// Only an obstacle within 40 units straight ahead halts the ship and swaps the anchor
			// button for the sail button; the crash sound plays for any collision not tagged as a
			// core.
			if (Physics.Raycast(transform.position, transform.forward, out hit) && hit.distance < 40f)
			{
				gogogo = false;
				if (!MainScript.STANDALONE)
				{
					MainScr.YakorButton.SetActive(false);
					MainScr.ParusButton.SetActive(true);
				}
			}
			SoundPlayer.Instance.Play("ship crashes to something", 1f);
		}
	}

	public void GetParus()
	{
		gogogo = true;
	}

	public void GetYakor()
	{
		gogogo = false;
	}

	void Update()
	{
		RecieveInputs();
	}
	
	private void RecieveInputs ()
	{
		if (!AI)
		{
			if (!gogogo)
			{
				boost = 0;
			}
			if (gogogo)
			{
				boost = 2;
			}
			// Negated wheel angle over 90: a wheel at 45 gives steer -0.5.
			steer = -SteeringWheel.steerAngle / 90f;
			// While anchored, velocity also shrinks by 1% per frame, so the ship coasts to rest.
			if (!gogogo)
			{
				boost = 0;
				rbody.velocity *= 0.99f;
			}
			if (gogogo)
			{
				boost = 2;
			}
		}
    }

	public void GazEnter()
	{
        GearBox = 1;
	}

	public void GazExit()
	{
		GearBox = 0;
	}

	public void BrakeEnter()
	{
		GearBox = -1;
	}

	public void BrakeExit()
	{
		GearBox = 0;
	}


}
