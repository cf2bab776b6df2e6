/*
 * Switches the camera between orthographic and perspective whenever the bound BoolReader delivers
 * a value: true means orthographic. The listener is bound in Awake, and an empty camera field is
 * filled from this object in OnValidate.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Utils
{
    [RequireComponent(typeof(Camera))]
    public class ChangeCameraPerspective : MonoBehaviour
    {
        [SerializeField] 
        private Camera cam;

        [SerializeField]
        private BoolReader onPerspectiveChangeEvent;
        
        private void Awake()
        {
            onPerspectiveChangeEvent.AutoBindListener(ChangePerspective);
        }

        private void OnValidate()
        {
            if (cam == null)
            {
                cam = GetComponent<Camera>();
            }
        }

        private void ChangePerspective(bool isOrtho)
        {
            cam.orthographic = isOrtho;
        }
    }
}
