/*
 * Stops the particle systems on this object and its active children.
 */
using UnityEngine;

public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        foreach (ParticleSystem fire in GetComponentsInChildren<ParticleSystem>())
        {
            fire.Stop();
        }
    }
}
