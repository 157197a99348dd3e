/*
 * Loads scenes asynchronously, optionally covered by a fading loading canvas that shows progress.
 * Requests arrive through GameEvents and SceneEvents listeners or the public Load methods. Each
 * request starts a Unity AsyncOperation with activation held back and stores it in
 * sceneLoadOperation, which every later step reads. A non-silent load invokes
 * eventShowLoadingScreen; its handler fades the canvas in and then starts MonitorLoadingProgress.
 * A silent load starts monitoring directly. The monitor updates the progress UI, allows activation
 * once progress reaches 0.9, and raises eventLoadSuccess when the operation is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using UnityEngine.Events;

namespace SolvoNix
{
	public class SceneLoader : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake to the most recent loader, and cleared in OnDestroy only if it still refers
		/// to this one.
		/// </summary>
		public static SceneLoader instance;

		[Header("Scene Indexes")]
		public int loginSceneIndex = 3;
		public int mainMenuSceneIndex = 4;

		[Header("Loading Canvas")]
		public Canvas loadingCanvas;

		[Range(0, 5)]
		public float fadeTime = 1f;
		public AnimationCurve fadeInCurve = new AnimationCurve();
		public AnimationCurve fadeOutCurve = new AnimationCurve();

		[Range(0, 3)]
		public float sceneLoadDelay = 1f;

		[Header("Loading Progress")]
		public Slider progressBar;
		public Image progressImage;

		public int sceneIndex { get; protected set; }
		public string sceneName { get; protected set; }
		public Scene activeScene { get => SceneManager.GetActiveScene(); }
		#region PrivateEvars

		[Header("Events")]
		public UnityEvent eventLoadSuccess = new UnityEvent();
		public UnityEvent eventLoadFail = new UnityEvent();

		protected float loadProgress;

		protected CanvasGroup canvasGroup;

		protected AsyncOperation sceneLoadOperation = new AsyncOperation();

		#endregion PrivateEvars

		#region Awake/Destroy

		void Awake()
		{
			instance = this;

			// Time scale is reset to 1 only when the active scene's build index is 0 or 1.
			if (SceneManager.GetActiveScene().buildIndex < 2)
			{
				Time.timeScale = 1f;
			}

			// Externally-triggered scene loading...
			GameEvents.eventLoadNextScene.AddListener(LoadSceneByIndex);
			GameEvents.eventLoadLobbyScene.AddListener(LoadLoginScene);
			GameEvents.eventLoadMainMenuScene.AddListener(LoadMainMenuScene);
		}

		void Start()
		{
			// The fade coroutines read canvasGroup, so they depend on Start having run first.
			canvasGroup = loadingCanvas.GetComponent<CanvasGroup>();

			// Internal scene events..
			SceneEvents.eventLoadNextScene.AddListener(LoadSceneByIndex);
			SceneEvents.eventShowLoadingScreen.AddListener(OnEventShowLoadingScreen);
			SceneEvents.eventSceneLoadComplete.AddListener(OnEventLoadComplete);
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;

			// The static events outlive this object, so every listener added in Awake and Start is
			// removed here. This stops them from calling a destroyed loader.
			GameEvents.eventLoadNextScene.RemoveListener(LoadSceneByIndex);
			GameEvents.eventLoadLobbyScene.RemoveListener(LoadLoginScene);
			GameEvents.eventLoadMainMenuScene.RemoveListener(LoadMainMenuScene);
			SceneEvents.eventLoadNextScene.RemoveListener(LoadSceneByIndex);
			SceneEvents.eventShowLoadingScreen.RemoveListener(OnEventShowLoadingScreen);
			SceneEvents.eventSceneLoadComplete.RemoveListener(OnEventLoadComplete);
		}

		#endregion Awake/Destroy

		public void LoadLoginScene()
		{
			LoadSceneByIndex(loginSceneIndex);
		}

		public void LoadMainMenuScene()
		{
			LoadSceneByIndex(mainMenuSceneIndex);
		}

		public void LoadSceneByIndex(int sceneIndex)
		{
			// The default delay is -1, so the load starts without waiting.
			StartCoroutine(Load(sceneIndex));
		}

		public void LoadSceneByIndexSilent(int sceneIndex)
		{
			StartCoroutine(Load(sceneIndex, true));
		}

		public void LoadSceneByName(string sceneName)
		{
			StartCoroutine(Load(sceneName));
		}

		public void LoadSceneAdditive(int sceneIndex)
		{
			StartCoroutine(LoadAdditive(sceneIndex));
		}

		public void LoadSceneAdditive(string sceneName)
		{
			StartCoroutine(LoadAdditive(sceneName));
		}

		IEnumerator ScheduleSceneLoad(int sceneIndex, float delta, bool silent = false)
		{
			if (!silent && delta > 0)
			{
				yield return new WaitForSecondsRealtime(delta);
			}
			this.sceneIndex = sceneIndex;

			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(true));
		}

		IEnumerator ScheduleSceneLoad(string sceneName, float delta, bool silent = false)
		{
			yield return new WaitForSecondsRealtime(delta);
			this.sceneName = sceneName;

			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(silent));
		}

		public IEnumerator Load(int sceneIndex, bool silent = false, float delay = -1)
		{
			// The wait happens only for a positive delay in a non-silent load. The default of -1
			// skips it.
			if (!silent && delay > 0)
			{
				yield return new WaitForSecondsRealtime(delay > 0 ? delay : sceneLoadDelay);
			}

			sceneLoadOperation = SceneManager.LoadSceneAsync(sceneIndex);
			// Holding activation keeps the new scene from replacing the current one until
			// MonitorLoadingProgress allows it. While it is held, Unity stops reported progress at
			// 0.9.
			sceneLoadOperation.allowSceneActivation = false;


			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(silent));
		}

		public IEnumerator Load(string scene, bool silent = false, float delay = -1)
		{
			if (!silent && delay > 0)
			{
				yield return new WaitForSecondsRealtime(delay > 0 ? delay : sceneLoadDelay);
			}

			sceneLoadOperation = SceneManager.LoadSceneAsync(scene);
			sceneLoadOperation.allowSceneActivation = false;

			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(silent));
		}

		public IEnumerator LoadAdditive(int sceneIndex, bool silent = false, float delay = -1)
		{
			if (!silent && delay > 0)
			{
				yield return new WaitForSecondsRealtime(delay);
			}

			sceneLoadOperation = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
			sceneLoadOperation.allowSceneActivation = false;

			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(silent));
		}

		public IEnumerator LoadAdditive(string scene, bool silent = false, float delay = -1)
		{
			if (!silent && delay > 0)
			{
				yield return new WaitForSecondsRealtime(delay);
			}

			sceneLoadOperation = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
			sceneLoadOperation.allowSceneActivation = false;

			if (!silent) SceneEvents.eventShowLoadingScreen.Invoke();
			else StartCoroutine(MonitorLoadingProgress(silent));
		}

		void OnEventShowLoadingScreen()
		{
			StartCoroutine(ShowLoadingScreen());
		}

		IEnumerator ShowLoadingScreen()
		{
			canvasGroup.alpha = 0;
			loadingCanvas.enabled = true;

			float time = 0;
			// Alpha follows fadeInCurve over fadeTime unscaled seconds, so the fade still runs
			// when Time.timeScale is 0. For example, with fadeTime 1, a frame at 0.25 s samples
			// the curve at 0.25.
			while (time < fadeTime)
			{
				canvasGroup.alpha = fadeInCurve.Evaluate(time / fadeTime);

				yield return null;

				time += Time.unscaledDeltaTime;
			}

			// The loop exits before the curve is sampled at 1, so full opacity is set explicitly
			// here.
			canvasGroup.alpha = 1;

			// Display loading progress
			StartCoroutine(MonitorLoadingProgress());
		}

		void OnEventLoadComplete()
		{
			eventLoadSuccess.Invoke();
		}

		public void OnHideLoadingScreen()
		{
			StartCoroutine(HideLoadingScreen());
		}

		/// <summary>
		/// The canvas is disabled only after the fade-out loop ends. Callers reach this coroutine
		/// through OnHideLoadingScreen.
		/// </summary>
		IEnumerator HideLoadingScreen()
		{
			canvasGroup.alpha = fadeInCurve.Evaluate(0);

			float time = 0;
			while (time < fadeTime)
			{
				canvasGroup.alpha = fadeOutCurve.Evaluate(time / fadeTime);

				yield return null;

				time += Time.unscaledDeltaTime;
			}

			canvasGroup.alpha = fadeInCurve.Evaluate(1);
			loadingCanvas.enabled = false;
		}

		IEnumerator MonitorLoadingProgress(bool silent = false)
		{
			while (!sceneLoadOperation.isDone)
			{
				if (!silent && progressBar || progressImage)
				{
					// Dividing by 0.9 rescales the held progress range to 0–1, so a progress of
					// 0.45 shows as 0.5.
					float frac = Mathf.Clamp01(sceneLoadOperation.progress / 0.9f);
					if (progressImage)
						progressImage.fillAmount = Mathf.Clamp01(Mathf.Lerp(frac, 1, Time.unscaledDeltaTime));
					if (progressBar)
						progressBar.value = Mathf.Clamp01(Mathf.Lerp(frac, 1, Time.unscaledDeltaTime));
				}

				// Check if the load has finished
				if (sceneLoadOperation.progress >= 0.9f)
				{
					// Once activation is allowed, Unity finishes the load and isDone becomes true,
					// which ends the loop.
					sceneLoadOperation.allowSceneActivation = true;
				}

				yield return null;
			}

			// Check if the load succcess or not
			if (sceneLoadOperation.isDone)
				eventLoadSuccess.Invoke();
			else
				eventLoadFail.Invoke();

			// Clears the stored target after the load, with -1 and an empty name meaning no scene
			// is pending.
			sceneIndex = -1;
			sceneName = string.Empty;
		}

		/// <summary>
		/// Destroying the GameObject triggers OnDestroy, which unsubscribes this loader from all
		/// the static events.
		/// </summary>
		public void SelfDestruct() => Destroy(gameObject);
	}
}
