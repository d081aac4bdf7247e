/*
 * Turns the shared wind into ship visuals each frame. The detector faces the wind, arrow sprites
 * stream inward and cross-fade in turn, a red backdrop fades in as the wind lines up with the
 * ship's forward, the flag points against the wind, and open sails swing to catch it. The ship is
 * this object's parent. The class publishes windK, the ship-to-wind angle over 180, and sailsK,
 * the sail openness that a coroutine ramps and feeds to the sail animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindDetector : MonoBehaviour
{
	public Animator animSails;
	public Transform tFlag;
	[Space(10)]
	public Transform[] tMasSails;
	[Space(10)]
	public SpriteRenderer sprWindBack;
	public Transform[] tArrows;

	private SpriteRenderer[] sprArrows;

	private Transform tCam;
	private int count;
	/// <summary>
	/// iter counts arrow respawns; div is the arrow just respawned and divNext the one after it in
	/// the cycle.
	/// </summary>
	private int iter;
	private int div;
	private int divNext;
	private int nextDiv;


	private Vector3 vectWind;
	private Color colWinBackFull;
	private Color colWinBackEmpty;

	private float angleForw;

	public static float sailsK;
	public static float windK;

	Transform tShip;

	public Transform tWindBack;

	bool isSailsOpen;
	bool isCoroutSails;


	void Start()
	{
		tCam = Camera.main.transform;

		tShip = transform.parent;

		colWinBackFull = Color.red;
		colWinBackEmpty = new Color(1, 0, 0, 0);

		sailsK = 0;

		sprArrows = new SpriteRenderer[tArrows.Length];
		for (int q = 0; q < sprArrows.Length; q++)
		{
			sprArrows[q] = tArrows[q].GetComponent<SpriteRenderer>();
		}
	}

	void Update()
	{
		vectWind = new Vector3(WindContorller.vectWind.x, 0, WindContorller.vectWind.y);

		angleForw = Vector3.Angle(tShip.forward, vectWind);

		UpdateArrowsMove();
		UpdateArrowsRotate();
		UpdateBackFull();
		UpdateFlag();
		UpdateSails();

		windK = angleForw / 180;
	}



	void UpdateSails()
	{
		if (sailsK <= 0)
		{
			return;
		}

		// Above 150 degrees the sails turn to face against the wind. Otherwise they sit 45 degrees
		// off the hull, on the side chosen by the sign of the wind's sideways component.
		if (angleForw > 150)
		{
			foreach (var item in tMasSails)
			{
				// Turn speed scales with openness, so half-open sails turn half as fast.
				item.forward = Vector3.MoveTowards(item.forward, -vectWind, 0.02f * sailsK);
			}
		}
		else
		{
			float dot = Vector3.Dot(tShip.right, vectWind);

			Vector3 vectFor;

			if (dot < 0)
			{
				vectFor = (tShip.forward + tShip.right);
			}
			else
			{
				vectFor = (tShip.forward - tShip.right);
			}

			foreach (var item in tMasSails)
			{
				item.forward = Vector3.MoveTowards(item.forward, vectFor, 0.02f * sailsK);
			}
		}
	}


	void UpdateFlag()
	{
		Vector3 vect = vectWind;
		vect.y = 0;

		tFlag.up = -vect;

		Vector3 angle = tFlag.rotation.eulerAngles;
		// Pitch is forced to -90 while the yaw from the wind direction is kept.
		angle.x = -90;

		tFlag.rotation = Quaternion.Euler(angle);
	}


	void UpdateBackFull()
	{
		if (angleForw < 35)
		{
			// An angle of 0 gives full red, 34 gives transparent, and 17 gives half. Above 35 the
			// colour keeps its last value.
			float K = 1f - (angleForw / 34f);

			sprWindBack.color = Color.Lerp(colWinBackEmpty, colWinBackFull, K);

			tWindBack.localRotation = transform.localRotation;
		}
	}


	void UpdateArrowsRotate()
	{
		transform.forward = vectWind;
	}


	void UpdateArrowsMove()
	{
		for (int q = 0; q < tArrows.Length; q++)
		{
			tArrows[q].localPosition = Vector3.MoveTowards(tArrows[q].localPosition, Vector3.zero, 0.15f);
		}

		// A respawn happens once every 57 frames. Each arrow slides 0.15 units per frame, so one
		// placed at z 60 reaches the origin in 400 frames.
		if (count > 55)
		{
			div = iter % tArrows.Length;
			tArrows[div].localPosition = new Vector3(0, 0.1f, 60);

			iter++;
			divNext = iter % tArrows.Length;

			count = 0;

			sprArrows[div].color = new Color(1, 1, 1, 0);
		}
		else
		{
			count++;
		}


		Color col = sprArrows[div].color;
		Color col1 = sprArrows[divNext].color;
		// The new arrow fades in over about 15 frames while the next one in the cycle fades out.
		col.a += 0.07f;
		col1.a -= 0.07f;

		sprArrows[div].color = col;
		sprArrows[divNext].color = col1;



	}


	public void OnOpenSails()
	{
		isSailsOpen = true;

		// The running coroutine rereads isSailsOpen each frame, so reversing mid-ramp needs no
		// second coroutine.
		if (!isCoroutSails)
		{
			StartCoroutine(CoroutSails());
		}
	}


	public void OnCloseSails()
	{
		isSailsOpen = false;

		if (!isCoroutSails)
		{
			StartCoroutine(CoroutSails());
		}
	}


	IEnumerator CoroutSails()
	{
		while (true)
		{
			isCoroutSails = true;

			if (isSailsOpen)
			{
				// sailsK changes by 0.01 per frame, about 100 frames end to end. The loop stops
				// only after the value crosses the bound.
				if (sailsK <= 1)
				{
					sailsK += 0.01f;
					animSails.SetFloat("BlendSails", sailsK);
				}
				else
				{
					break;
				}
			}
			else
			{
				if (sailsK >= 0)
				{
					sailsK -= 0.01f;
					animSails.SetFloat("BlendSails", sailsK);
				}
				else
				{
					break;
				}
			}

			yield return true;
		}

		isCoroutSails = false;
	}
}
