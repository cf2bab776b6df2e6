/*
 * Every frame, in edit mode too, shrinks the camera viewport to a centered rectangle that keeps
 * the target aspect ratio, leaving bars on the two spare sides.
 */
using UnityEngine;

namespace Utils
{
    [RequireComponent(typeof(Camera))]
    [ExecuteAlways]
    public class AspectRatioCameraFitter : MonoBehaviour
    {
        [SerializeField] 
        private Camera cam;

        [SerializeField]
        private Vector2 targetResolution = new Vector2(1920f,1080f);


        private void OnValidate()
        {
            if (cam == null)
            {
                cam = GetComponent<Camera>();
            }
        }

        public void Update()
        {
            var windowResolution = new Vector2(Screen.width, Screen.height);
            var aspectRatioDifference = targetResolution / windowResolution;
            // Example: on a 2560x1080 window the ratio is (0.75, 1), the largest axis is 1, and
            // the viewport becomes 0.75 wide with 0.125 bars left and right.
            var size = aspectRatioDifference / Mathf.Max(aspectRatioDifference.x, aspectRatioDifference.y);
            cam.rect = new Rect(default, size) { center = new Vector2(0.5f, 0.5f) };
        }
    }
}
