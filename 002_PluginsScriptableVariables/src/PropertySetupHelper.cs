/*
 * Holds setup actions for components until the runtime has booted, then runs them. After boot,
 * requests run at once unless Pause has been called. The scene-loading extensions call Pause.
 * ResetHelper's sceneLoaded callback then calls Restart, which runs and clears the queue and
 * resumes immediate setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public static class PropertySetupHelper
    {
        private static readonly List<BindData> OpenRequests = new List<BindData>();
        private static bool processNewRequests;

        public static void RequestSetup(BindData bindData)
        {
            if (processNewRequests)
            {
                Setup(bindData);
                return;
            }

            // Struct equality compares both owner and action, so a request identical to one
            // already queued is not added again.
            if (!OpenRequests.Contains(bindData))
                OpenRequests.Add(bindData);
        }

        [RuntimeInitializeOnLoadMethod]
        private static void BootUp()
        {
            processNewRequests = true;
            SetupOpenRequests();

            ResetHelper.Instance.restartPropertySetupHelper += Restart;
        }

        private static void SetupOpenRequests()
        {
            foreach (var x in OpenRequests)
                Setup(x);

            OpenRequests.Clear();
        }

        private static void Setup(BindData bindData)
        {
            // A destroyed component compares equal to null under Unity's overloaded ==, so its
            // setup is skipped.
            if (bindData.owner == null)
                return;

            bindData.setupMethod();
        }

        private static void Restart()
        {
            processNewRequests = true;
            SetupOpenRequests();
        }

        public static void Pause()
            => processNewRequests = false;
    }
}
