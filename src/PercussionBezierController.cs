/*
 * Lowers the inherited speed once per second by a factor of 0.85 until it would fall below 0.5,
 * where it is clamped and stays. Starting at 2, it goes 1.7, 1.445, and so on; after nine steps it
 * drops under 0.5 and is set to 0.5.
 */
using Torvotor.Percussion;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PercussionBezierController : BezierController
{
    protected float slowDownFactor = 0.85f;
    protected float minSpeed = 0.5f;

    protected void Start()
    {
        StartCoroutine("SlowDown");
    }

    protected void Update()
    {
        base.Update();
    }


    IEnumerator SlowDown()
    {
        yield return new WaitForSeconds(1);
        speed *= slowDownFactor;
        if (speed > minSpeed)
        {
            StartCoroutine("SlowDown");
        }
        else
        {
            speed = minSpeed;
        }
    }

}
