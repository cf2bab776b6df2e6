/*
 * On Awake, initializes the evidence container, then sets DOTween's capacity to 500 tweeners and
 * 100 sequences.
 */
using DG.Tweening;
using SO;
using UnityEngine;

namespace Utils
{
    public class GameManager : MonoBehaviour
    {
        [SerializeField] 
        private EvidenceContainer container;

        private void Awake()
        {
            container.Initialize();
            DOTween.Init().SetCapacity(500,100);
        }
    }
}
