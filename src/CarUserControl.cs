using UnityEngine;

/// <summary>
/// Hands the player's Horizontal and Vertical axes to the CarController on the same object.
/// </summary>
public class CarUserControl : MonoBehaviour
{
    CarController m_car;

    void Awake()
    {
        m_car = GetComponent<CarController>();
    }

    void Update()
    {
        m_car.Move(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }
}
