/*
 * On a left click, casts a ray from the main camera through the cursor and moves this object to
 * the hit surface.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
                return;

            RaycastHit hit;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                return;

            // Lifting the object along the surface normal by surfaceOffset keeps it off the
            // surface.
            transform.position = hit.point + hit.normal*surfaceOffset;
            if (setTargetOn != null)
            {
                // Passes this transform as the new target; the receiver needs a method named
                // SetTarget.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
