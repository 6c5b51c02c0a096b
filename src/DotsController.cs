/*
 * Runs in edit mode as well as play mode. Each D key press steps m_clickNum through 0, 1, 2, 3 and
 * back to 0, then hides the first m_clickNum children and shows the rest.
 */
using UnityEngine;

[ExecuteAlways]
public class DotsController : MonoBehaviour
{
    int m_clickNum;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        DotsControll();
    }

    void DotsControll()
    {
        // Rebuilt every frame so the array matches the current child count.
        GameObject[] obj = new GameObject[transform.childCount];

        for(int i = 0;i < transform.childCount; i++)
        {
            obj[i] = transform.GetChild(i).gameObject;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            // m_clickNum starts at 0 and only takes values 0 to 3 here, so default is never
            // reached.
            switch (m_clickNum)
            {
                case 0:
                    m_clickNum = 1;
                    break;

                case 1:
                    m_clickNum = 2;
                    break;

                case 2:
                    m_clickNum = 3;
                    break;

                case 3:
                    m_clickNum = 0;
                    break;

                default:
                    break;
            }

            for(int i = 0;i < transform.childCount; i++)
            {
                // With 5 children and m_clickNum 2, children 0 and 1 are hidden and 2 to 4 shown.
                if(i >= m_clickNum)
                {
                    obj[i].SetActive(true);
                }
                else
                {
                    obj[i].SetActive(false);
                }
            }
        }

    }

}
