/*
 * A lazily created singleton that subscribes to SceneManager's sceneUnloaded and sceneLoaded
 * events. It forwards them to public delegate fields that other classes add handlers to.
 */
using System;
using UnityEngine.SceneManagement;

namespace Plugins.ScriptableVariables
{
	public class ResetHelper
	{
		private static ResetHelper instance;

		public Action unbindListener;
		public Action resetRuntimeValue;
		public Action bindListener;
		public Action restartPropertySetupHelper;

		public static ResetHelper Instance
		{ 
			get
			{
				if (instance == null)
					CreateInstance();

				return instance;
			}
		}

		private ResetHelper()
		{
			SceneManager.sceneUnloaded += SceneUnloaded;
			SceneManager.sceneLoaded += SceneLoaded;
		}

		private void SceneUnloaded(Scene s)
		{
			// The order is unbind, then reset runtime values, then bind again, so the resets
			// happen while those listeners are detached.
			unbindListener?.Invoke();
			resetRuntimeValue?.Invoke();
			bindListener?.Invoke();
		}

		private void SceneLoaded(Scene s, LoadSceneMode lsm)
			=> restartPropertySetupHelper?.Invoke();

		private static void CreateInstance()
		{
			instance = new ResetHelper();
		}
	}
}
