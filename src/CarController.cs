using UnityEngine;

/// <summary>
/// The player's car. Move speeds it up along its heading or slows and backs it, up to a top
/// speed, and turns it about its y axis while it moves, by setting the Rigidbody's velocity.
/// </summary>
public class CarController : MonoBehaviour
{
    // m/s per second at full throttle
    [SerializeField] float m_acceleration = 5f;
    // km/h, forwards and backwards
    [SerializeField] float m_topSpeed = 100f;
    // degrees per second at full lock
    [SerializeField] float m_steerRate = 30f;

    Rigidbody m_rigidbody;

    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    public void Move(float steering, float accel)
    {
        float topSpeed = m_topSpeed / 3.6f;
        float speed = Vector3.Dot(m_rigidbody.velocity, transform.forward);
        speed = Mathf.Clamp(speed + accel * m_acceleration * Time.deltaTime, -topSpeed, topSpeed);

        if (speed != 0)
            transform.Rotate(new Vector3(0, steering * m_steerRate * Time.deltaTime, 0));

        m_rigidbody.velocity = transform.forward * speed;
    }
}
