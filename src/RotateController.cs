/*
 * Spins its object each frame at rotatePos degrees per second, scaled by deltaTime.
 */
using UnityEngine;

public class RotateController : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotatePos;
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(rotatePos * Time.deltaTime);
    }
}
