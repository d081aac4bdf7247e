/*
 * Moves a gull at constant speed along its facing. At random intervals it banks to one side, yaws
 * until its heading reaches a random angle relative to the camera, then rolls level again. Update
 * drives a small state machine (0 flying straight, 2 turning, -1 levelling), while coroutines do
 * the banking and levelling and track the bank in iterAngle. The gull calls the callback given to
 * Init and then removes itself once it has been out of view, or farther than about 316 units from
 * the camera, for more than three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GullBihaviour : MonoBehaviour
{
    Rigidbody rig;
    Transform tCam;

    int state = 0;
    int iterAngle = 0;
    float nextTime;
    float maxTime = 5;//Максимальное время для случайного запуска поворота.
    float kRotateSpeed = 0.03f; //Коэффициент скорости поворота.
    float nextAngle;
    float time;
    float speed = 15;
    float dist;

    System.Action onDestroy;

    /// <summary>
    /// Registers the removal callback; if Init is not called, it stays null and is skipped.
    /// </summary>
    public void Init(System.Action onDestroy)
    {
        this.onDestroy = onDestroy;
    }

	// Use this for initialization
	IEnumerator Start ()
    {
        tCam = Camera.main.transform;
        
        rig = GetComponent<Rigidbody>();
        rig.velocity = transform.forward * speed;

        // The first wait before a turn is a random time between 0 and maxTime seconds.
        nextTime = Random.Range(0, maxTime);
        
        //Плавное появление.
        Vector3 startScale = transform.localScale;
        transform.localScale = Vector3.zero;
        // Grows from zero to its original scale in steps of 0.1, about 11 frames. The bound has a
        // margin because the float steps pass 1 by a hair before the last one.
        for (float k = 0; k < 1.05f; k += 0.1f)
        {
            transform.localScale = Vector3.Lerp(Vector3.zero, startScale, k);
            yield return true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 distV = tCam.position - transform.position;
        
        if (state == 0)
        {
            if (time > nextTime)
            {
                state = 2;

                int rndType = Random.Range(0, 2);

                // Integer range, so the target is -180 to 179 degrees; only its magnitude is used
                // when checking the turn.
                nextAngle = Random.Range(-180, 180);

                StartCoroutine(CoroutTurn(rndType));

                nextTime = Random.Range(0, maxTime);
                time = 0;
            }
            else
            {
                time += Time.deltaTime;
            }
            
            dist = distV.sqrMagnitude;
            // Squared distance, so 100000 means about 316 units; it is checked only while flying
            // straight.
            if (dist > 100000)
            {
               if (timeDist > 3)
                    {
                        if (onDestroy != null)
                        {
                            onDestroy();
                        }
                        OnDestroy();
                    }
                    else
                    {
                        timeDist += Time.deltaTime;
                    }
            }
            else
            {                
                timeDist = 0;
            }
        }
        else if (state == 2)
        {
            // Yaw per frame grows with the bank: after the full 30-step bank, iterAngle is ±30,
            // giving a 0.9-degree yaw each frame.
            transform.Rotate(0, iterAngle * kRotateSpeed, 0);

            float angle = Vector3.Angle(transform.forward, distV);
            // kOne becomes -1, 0 or 1 depending on the camera's side. The check below ends the
            // turn once the angle to the camera is within 5 degrees of the target's magnitude.
            float kOne = Vector3.Dot(distV.normalized, transform.right.normalized);
            if (kOne > 0)
            {
                kOne = 1;
            }
            else if (kOne < 0)
            {
                kOne = -1;
            }
            else
            {
                kOne = 0;
            }


            float dif = Mathf.Abs(angle * kOne) - Mathf.Abs(nextAngle);

            if (Mathf.Abs(dif) < 5)
            {
                state = -1;
                
                StartCoroutine(CoroutTurnBack(()=> { state = 0; }));
            }
        }
        
        // isVisible starts false, so a gull that is never rendered is also removed after three
        // seconds.
        if (!isVisible)
        {
            if (timeInvisible > 3)
            {
                if (onDestroy != null)
                {
                    onDestroy();
                }
                OnDestroy();
            }

            timeInvisible += Time.deltaTime;
        }
        else
        {
            timeInvisible = 0;
        }
    }

    float timeDist = 0;

    IEnumerator CoroutTurn(int i, System.Action action = null)
    {
        int d = 0;
        if (i == 0)
        {
            d = 1;
        }
        else
        {
            d = -1;
        }
        
        // Banks one degree a frame for 30 frames about the local Z axis while iterAngle records
        // the opposite sign, which CoroutTurnBack later unwinds. Velocity is eased toward the new
        // facing by 0.3 units per frame until it matches.
        for (int j = 0; j < 30; j++)
        {
            iterAngle -= d;
            transform.Rotate(0, 0, d);

            rig.velocity = Vector3.MoveTowards(rig.velocity, transform.forward * speed, 0.3f);

            yield return true;
        }

        while (rig.velocity != transform.forward * speed)
        {
            rig.velocity = Vector3.MoveTowards(rig.velocity, transform.forward * speed, 0.3f);
            yield return true;
        }

        if (action != null)
        {
            action();
        }
    }

    IEnumerator CoroutTurnBack(System.Action action = null)
    {
        //Если больше нуля поворачиваем вправа.
        if (iterAngle > 0)
        {
            //Поворачиваем в право.
            while (iterAngle > 0)
            {
                transform.Rotate(0, 0, 1);

                yield return true;

                iterAngle--;
            }
        }
        else
        {
            while (iterAngle < 0)
            {
                transform.Rotate(0, 0, -1);

                yield return true;

                iterAngle++;
            }
        }

        if (action != null)
        {
            action();
        }
    }

    void OnDestroy()
    {
        // Both removal checks can pass in one frame; the callback is cleared so it runs once.
        onDestroy = null;
        Destroy(gameObject);
    }

    bool isVisible = false;
    
    public void OnBecameInvisible()
    {
        isVisible = false;
    }

    public void OnBecameVisible()
    {
        isVisible = true;
    }

    float timeInvisible = 0;
}
