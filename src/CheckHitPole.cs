/*
 * Shows hitAlert when this object collides with anything on the layer named Pole, and hides it
 * after just over a second. Update also prints the x offset from polePos once, on the first frame
 * this object is level with or past the pole along z.
 */
using UnityEngine;

public class CheckHitPole : MonoBehaviour
{
    Collider col;

    string pole = "Pole";

    [SerializeField]
    GameObject hitAlert;

    [SerializeField] Transform polePos;

    bool isFirstTurn, isHitPole;
    float time;

    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        HitInterval();
        CheckPolePos();
    }

    private void OnCollisionEnter(Collision collision)
    {
        CollisionHitPole(collision);
    }

    void CollisionHitPole(Collision collision)
    {
        // The match is by layer name, so a Pole-named object on another layer does not count.
        if (LayerMask.LayerToName(collision.gameObject.layer) != pole) return;

        hitAlert.SetActive(true);
        isHitPole = true;
    }

    // ”ÍˆÍ“à‚É‚¢‚é‚©‚Ç‚¤‚©‚ðŠm”F
    void CheckPolePos()
    {
        Vector3 diff = transform.position - polePos.position;

        if (diff.z < 0) return;
        if (isFirstTurn) return;

        print(diff.x);
        isFirstTurn = true;
    }

    void HitInterval()
    {
        if (!isHitPole) return;

        // A second hit during the interval does not reset time, so the alert closes one second
        // after the first hit.
        time += Time.deltaTime;
        if(time > 1f)
        {
            time = 0f;
            isHitPole = false;
            hitAlert.SetActive(false);
        }
    }
}
