/*
 * On Start, assigns one chosen material to car-body grandchildren of this object.
 */
using UnityEngine;

public class SelectMaterial : MonoBehaviour
{
    [SerializeField]
    private Material[] materials;
    [SerializeField]
    private int materialNum;

    string carBody = "CarBody";

    void Awake()
    {
    }

    void Start()
    {
        // Only two levels down are checked, and only objects whose layer is named CarBody are
        // changed.
        foreach (Transform t in transform)
        {
            foreach (Transform children in t)
            {
                if (LayerMask.LayerToName(children.gameObject.layer) == carBody)
                {
                    // Setting .material gives each renderer its own material instance; materialNum
                    // must be a valid index.
                    children.gameObject.GetComponent<Renderer>().material = materials[materialNum];
                }
            }
        }
    }
    void Update()
    {
    }
    private void RandomMaterial()
    {
         
    }
}
