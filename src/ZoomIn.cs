using UnityEngine;

public class ZoomIn : MonoBehaviour
{
    public ZoomIn()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
