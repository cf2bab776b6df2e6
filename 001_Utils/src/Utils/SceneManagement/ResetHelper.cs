/*
 * On Start, unless resetOnStart is cleared in the inspector, calls Reset on the assigned mails
 * container.
 */
using Mail.ScriptableObjects;
using UnityEngine;

namespace Utils.SceneManagement
{
    public class ResetHelper : MonoBehaviour
    {
        [SerializeField] private bool resetOnStart = true;
        [SerializeField] private MailsContainer mailsContainer;

        private void Start()
        {
            if (!resetOnStart) return;
            
            mailsContainer.Reset();
        }
    }
}
