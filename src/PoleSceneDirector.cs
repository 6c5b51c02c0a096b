/*
 * Builds count rows of poles by repositioning the template's children and then cloning the
 * template at increasing z.
 */
using UnityEngine;

public class PoleSceneDirector : MonoBehaviour
{
    [SerializeField]
    private GameObject PolesObj;
    [SerializeField]
    private int distanceZ;
    [SerializeField]
    private int count;
    [SerializeField]
    private float interval;
    [SerializeField]
    private float startInterval;

    /// <summary>
    /// Flips sign for each child and is never reset, so with an odd child count each row starts on
    /// the opposite side.
    /// </summary>
    int boolNum = 1;

    void Start()
    {
        for (int j = 1; j < count+1; j++)
        {
            foreach (Transform t in PolesObj.transform)
            {
                boolNum *= -1;
                // Children sit at ±(startInterval + interval·(j−1))/2; for example, startInterval
                // 4, interval 2 and j 2 give ±3.
                t.position = new Vector3((boolNum * (startInterval + interval * (j - 1)))/2, 0, 0);
            }
            Instantiate(PolesObj, new Vector3(0,0, j * distanceZ), Quaternion.identity);
        }
    }

    void Update()
    {
        
    }
  
}
