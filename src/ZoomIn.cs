/*
 * Defines a component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class ZoomIn : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
