/*
 * Dims the attached Light by intensityDownSpeed after every frame. The amount is per frame, not
 * per second, and the loop has no exit condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameExplosionLightTurnDown : MonoBehaviour {

    public float intensityDownSpeed;
    private Light explosionLight;

    void Start ()
    {
        explosionLight = GetComponent<Light>();
        StartCoroutine(ExplosionLightDown());
    }

    private IEnumerator ExplosionLightDown ()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            explosionLight.intensity -= intensityDownSpeed;
        }
    }
}
