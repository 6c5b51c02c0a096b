using UnityEngine;

public class CPUController : MonoBehaviour
{
    [SerializeField]
    Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // pos is read as km/h per axis: 36 km/h moves 10 units per second.
        transform.Translate(pos * 1000f / 3600f * Time.deltaTime);
    }
}
