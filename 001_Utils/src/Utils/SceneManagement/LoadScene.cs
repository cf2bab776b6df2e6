/*
 * Exposes scene changes and quitting to UI events. Load calls PropertySetupHelper.Pause and then
 * loads synchronously, while the async path runs a coroutine that drives an AsyncOperation to
 * activation.
 */
using System.Collections;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utils.SceneManagement
{
    public class LoadScene : MonoBehaviour
    {
        [UsedImplicitly]
        public void Load(string sceneName)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneName);
        }
        
        [UsedImplicitly]
        public void Quit()
        {
            Application.Quit();
        }

        public void LoadSceneAsync(string sceneName)
        {
            StartSceneLoading(sceneName);
        }

        public void StartSceneLoading(string sceneName)
        {
            StartCoroutine(LoadSceneAsync(SceneManager.LoadSceneAsync(sceneName)));
        }
        
        /// <summary>
        /// Waits one frame, disallows activation, then polls each frame until progress reaches 0.9,
        /// where Unity holds a load whose activation is off, and then allows activation.
        /// </summary>
        private IEnumerator LoadSceneAsync(AsyncOperation asyncOperation)
        {
            yield return null;
            asyncOperation.allowSceneActivation = false;
            
            while (!asyncOperation.isDone)
            {
                if (asyncOperation.progress >= 0.9f)
                    break;
 
                yield return null;
            }
            
            asyncOperation.allowSceneActivation = true;
        }
    }
}
