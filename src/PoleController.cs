/*
 * Places its object once at a random spot in a fixed box ahead of the origin.
 */
using UnityEngine;

public class PoleController : MonoBehaviour
{
    void Start()
    {
        GenerateRandomPos();
    }

    void Update()
    {
        
    }
    private void GenerateRandomPos()
    {
        // Gives x in -40..40 and z in 50..80, with y fixed at 0.
        transform.position = new Vector3(Random.Range(-40f,40f),0,Random.Range(50f,80f));
    }
}
