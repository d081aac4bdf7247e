/*
 * Drives one wind shared through static fields. It starts opposite the camera's flattened forward
 * with random power, waits ten seconds, then each frame blends direction and power toward random
 * targets. When the blend completes, it chooses new targets from the current values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindContorller : MonoBehaviour
{
	private Vector2 prewVectWind;
	private Vector2 nextVectWind;

	private float prewPowerWind;
	private float nextPowerWind;

	private float lastPower;
	private Vector2 lastWind;

	private float k;

	public static Vector2 vectWind;
	public static float powerWind;



	IEnumerator Start()
	{
		Vector3 v = -Camera.main.transform.forward;
		vectWind = new Vector2(v.x, v.z);
		powerWind = Random.value;
		prewVectWind = vectWind;
		nextVectWind = Random.insideUnitCircle;
		prewPowerWind = powerWind;
		nextPowerWind = Random.value;

		yield return new WaitForSeconds(10);

		while (true)
		{

			if (k < 1)
			{
				if (k < 0.5f)
				{
					// k grows slowly near 0 and near 1 and fastest around 0.5, which gives an
					// ease-in-out blend; the fixed 0.0001 term moves it off zero.
					k += k * 0.001f + 0.0001f;
				}
				else
				{
					k += (1f - k) * 0.001f + 0.0001f;
				}


				vectWind = Vector2.Lerp(prewVectWind, nextVectWind, k);
				powerWind = Mathf.Lerp(prewPowerWind, nextPowerWind, k);
			}
			else
			{
				// Current values become the new start points, so the wind carries on without a
				// jump when k returns to 0.
				SetNextVect();
				SetNextPower();
				k = 0;
			}

			yield return true;
		}
	}

	void SetNextVect()
	{
		prewVectWind = vectWind;
		nextVectWind = Random.insideUnitCircle;
	}

	void SetNextPower()
	{
		prewPowerWind = powerWind;
		nextPowerWind = Random.value;
	}
}
