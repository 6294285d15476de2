/*
 * Serializable record for one particle effect example: its title and description text, its prefab,
 * its placement and a weapon-effect flag.
 */
using UnityEngine;

[System.Serializable]
public class ParticleExamples
{
    public string title;
    [TextArea] public string description;

    public bool isWeaponEffect = false;

    public GameObject particleSystemGO;
    public Vector3 particlePosition;
    public Vector3 particleRotation;
}
