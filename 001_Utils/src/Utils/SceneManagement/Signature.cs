/*
 * StartSignature tweens the image's fill amount from its current value to full over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.SceneManagement
{
    public class Signature : MonoBehaviour
    {
        [SerializeField] private Image image;

        public void StartSignature()
        {
            image.DOFillAmount(1, 0.5f);
        }
    }
}
