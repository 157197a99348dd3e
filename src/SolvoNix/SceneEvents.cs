/*
 * Provides static UnityEvent channels for scene loading, so code can trigger SceneLoader without
 * holding a reference to it. SceneLoader listens to the first three events. The serializable
 * subclasses fix each event's argument types.
 */
using UnityEngine;

using UnityEngine.Events;

namespace SolvoNix
{
	public class SceneEvents
	{
		[System.Serializable]
		public class EventLoadNextScene : UnityEvent<int> { }

		[System.Serializable]
		public class EventShowLoadingScreen : UnityEvent { }

		[System.Serializable]
		public class EventSceneLoadComplete : UnityEvent { }

		[System.Serializable]
		public class EventGameplaySceneLoaded : UnityEvent<bool> { }

		public static EventLoadNextScene eventLoadNextScene = new EventLoadNextScene();
		public static EventShowLoadingScreen eventShowLoadingScreen = new EventShowLoadingScreen();
		public static EventSceneLoadComplete eventSceneLoadComplete = new EventSceneLoadComplete();
		public static EventGameplaySceneLoaded eventGameplaySceneLoaded = new EventGameplaySceneLoaded();
	}
}
