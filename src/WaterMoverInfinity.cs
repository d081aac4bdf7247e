/*
 * Each frame moves this object under the target horizontally, keeping its own height.
 */
using UnityEngine;


public class WaterMoverInfinity : MonoBehaviour
{
	public Transform tTarget;


	void Update()
	{
		Vector3 newVect = transform.position;
		newVect.x = tTarget.position.x;
		newVect.z = tTarget.position.z;
		transform.position = newVect;
	}
}
