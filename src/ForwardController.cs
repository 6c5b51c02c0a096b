using UnityEngine;

/// <summary>
/// Keeps this object at the offset from the car it had at start, ignoring the car's rotation.
/// </summary>
public class ForwardController : MonoBehaviour
{
    CarController carController;
    Vector3 startDis;

    // Start is called before the first frame update
    void Start()
    {
        carController = FindObjectOfType<CarController>();

        // Offset captured once; moving this object in the editor afterwards has no effect at
        // runtime.
        startDis = transform.position - carController.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = carController.transform.position + startDis;
    }
}
