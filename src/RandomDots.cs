/*
 * Scatters copies of a prefab over the ground's footprint when the scene starts.
 */
using UnityEngine;

public class RandomDots : MonoBehaviour
{
    [SerializeField]
    GameObject obj;

    void Start()
    {
        GenerateDots();
    }

    void Update()
    {

    }
    private void GenerateDots() 
    {
        float groundWidth = GetComponent<Renderer>().bounds.size.x;
        float groundHeight = GetComponent<Renderer>().bounds.size.z;
        // Ten million instances, each placed by the bounds size around the world origin, not
        // around the ground's position.
        for (int i = 0; i < 10000000; i++)
        {
            // Dividing by 2 keeps x within ±width/2 and z within ±depth/2.
            Vector3 pos = new Vector3(Random.Range(-groundWidth, groundWidth) / 2, 0, Random.Range(-groundHeight, groundHeight) / 2);
            Instantiate(obj, pos, Quaternion.identity);
        }
    }
}
