/*
 * Adds the CarController Rigidbody's speed times frame time to a running distance each frame and
 * shows it on this object's Text, rounded to whole metres.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarController : MonoBehaviour
{
    CarController carController;

    Text text;

    /// <summary>éžÔ‚Ì’l‚ðŽæ“¾‚·‚é‚Ì‚É•K—v</summary>
    Rigidbody rigid;

    float distance;

    void Start()
    {
        carController = FindObjectOfType<CarController>();

        text = GetComponent<Text>();

        rigid = carController.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        distance += rigid.velocity.magnitude * Time.deltaTime;
        text.text = Mathf.RoundToInt(distance).ToString() + " m";
    }
}
