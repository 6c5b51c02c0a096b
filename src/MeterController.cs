/*
 * Drives a speedometer: every 0.1 seconds it reads the speed of the car's Rigidbody, shows it in
 * km/h and rotates the needle from its starting angle.
 */
using UnityEngine.UI;
using UnityEngine;

public class MeterController : MonoBehaviour
{

    private CarController carController;
    private Rigidbody m_rigidbody;
    [SerializeField] RectTransform spere;
    int speed;
    float firstRotatePos;
    float smoothTime = 0.1f;    //何秒に一回更新するか
    float interval;             //経過時間格納用
    [SerializeField] Text velocityText;   //現在時速を表示するTextを格納


    void Start()
    {
        // Needle rotation is measured from this starting z angle.
        firstRotatePos = spere.rotation.eulerAngles.z;
        carController = FindObjectOfType<CarController>();
        m_rigidbody = carController.GetComponent<Rigidbody>();               //carが持つRigidbodyを格納

    }

    // Update is called once per frame
    void Update()
    {
        TimeControl();
    }

    void TimeControl()
    {
        interval += Time.deltaTime;

        if (interval > smoothTime)
        {
            interval = 0;
            speed = Mathf.RoundToInt(m_rigidbody.velocity.magnitude * 3.6f);    //m/秒からkm/hに変換
            velocityText.text = speed.ToString() + " km/h";                     //スピードをTextに表示
            // Integer division: 140 km/h turns the needle 180 degrees clockwise, and 50 km/h gives
            // 9000/140 = 64 degrees, truncated.
            spere.rotation = Quaternion.Euler(0, 0, firstRotatePos - speed * 180 / 140); //速度に応じてメーターの回転
        }
    }
}
