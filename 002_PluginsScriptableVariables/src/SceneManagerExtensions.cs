/*
 * Extension methods on SceneManager that call PropertySetupHelper.Pause before each LoadScene or
 * LoadSceneAsync call, with one overload per Unity signature. While the helper is paused, setup
 * requests are queued instead of run. They wait until ResetHelper's sceneLoaded callback restarts
 * the helper.
 */
using UnityEngine.SceneManagement;

namespace Plugins.ScriptableVariables
{
    public static class SceneManagerExtensions
    {
        public static void LoadSceneFixed(this SceneManager sceneManager, int sceneBuildIndex)
        {
            // Pause has to come before the load. That way, setup requests made while the new
            // scene's objects initialise are queued until the scene has finished loading.
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneBuildIndex);
        }

        /// <summary>
        /// An additive load unloads no scene, so ResetHelper's unload reset does not run for it.
        /// The sceneLoaded event still fires, and it restarts the paused helper.
        /// </summary>
        public static void LoadSceneFixed(this SceneManager sceneManager, int sceneBuildIndex, LoadSceneMode mode)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneBuildIndex, mode);
        }

        /// <summary>
        /// LoadSceneParameters carries the load mode together with the physics mode; the pause and
        /// restart work the same as for the other overloads.
        /// </summary>
        public static void LoadSceneFixed(this SceneManager sceneManager, int sceneBuildIndex, LoadSceneParameters parameters)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneBuildIndex, parameters);
        }

        public static void LoadSceneFixed(this SceneManager sceneManager, string sceneName)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneName);
        }

        public static void LoadSceneFixed(this SceneManager sceneManager, string sceneName, LoadSceneMode mode)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneName, mode);
        }

        public static void LoadSceneFixed(this SceneManager sceneManager, string sceneName, LoadSceneParameters parameters)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadScene(sceneName, parameters);
        }

        /// <summary>
        /// The AsyncOperation that LoadSceneAsync returns is discarded, so callers of the async
        /// variants cannot await the load or read its progress. The helper stays paused until the
        /// scene-loaded event fires, which for an async load may be several frames later.
        /// </summary>
        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, int sceneBuildIndex)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneBuildIndex);
        }

        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, int sceneBuildIndex, LoadSceneMode mode)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneBuildIndex, mode);
        }

        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, int sceneBuildIndex, LoadSceneParameters parameters)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneBuildIndex, parameters);
        }

        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, string sceneName)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneName);
        }

        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, string sceneName, LoadSceneMode mode)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneName, mode);
        }

        public static void LoadSceneAsyncFixed(this SceneManager sceneManager, string sceneName, LoadSceneParameters parameters)
        {
            PropertySetupHelper.Pause();
            SceneManager.LoadSceneAsync(sceneName, parameters);
        }
    }
}
