// Stand-in for the Unity engine, not Unity's code: the UI components and the scene manager that the
// game's scripts use. Scenes are loaded by build index at the start of the next frame.
using System;

namespace UnityEngine.UI
{
	/// <summary>A change of text that a player would see is printed.</summary>
	public class Text : Behaviour
	{
		string shown = string.Empty;
		public string text {
			get { return shown; }
			set {
				if (value != shown && !Engine.building && gameObject.activeInHierarchy) Console.WriteLine(name + ": " + value);
				shown = value;
			}
		}
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f);
		public bool raycastTarget = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex);
			return Engine.pendingLoad = new AsyncOperation();
		}
	}
}
