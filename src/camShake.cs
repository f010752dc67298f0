/*
 * Coroutine that moves the transform by a random offset of up to magnitude on x and y each frame
 * until duration seconds have passed. It then restores the saved position; callers start it with
 * StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camShake : MonoBehaviour
{

    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 BeforePos = transform.position;
        float timeCheckd = 0f;

        while (timeCheckd < duration)
        {
            float x = UnityEngine.Random.Range(-1f,1f) * magnitude;
            float y = UnityEngine.Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(BeforePos.x+x, BeforePos.y+y, BeforePos.z);

            timeCheckd += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = BeforePos;
    }

}
