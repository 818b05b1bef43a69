/*
 * Turns the object each frame so its forward axis points directly away from the main camera,
 * keeping world up.
 */
using UnityEngine;

namespace PelsaLio.ULWP.Behaviours
{
    public class Billboard : MonoBehaviour
    {
        private void Update()
        {
            transform.LookAt(2f * transform.position - UnityEngine.Camera.main.transform.position, Vector3.up);
        }
    }
}
