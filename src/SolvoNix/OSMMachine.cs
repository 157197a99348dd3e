/*
 * Queues colored on-screen text messages and shows them one at a time on a canvas. Messages come
 * in through the static NewOSM, which is also subscribed to NotificationEvents.eventSpawnOSM, or
 * through the instance overloads. Each one is added to the shared static OSMQueue with the
 * caller's RGB and the prefab text's alpha. While enabled, a coroutine checks the queue every
 * spawnDelay real seconds and turns the oldest entry into an instance of the prefab under
 * targetCanvas. Awake must run before any static NewOSM call, because it creates the queue and
 * sets the static prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SolvoNix
{
	public class OSMMachine : MonoBehaviour
	{
		public struct OSMInstance
		{
			public string message;
			public Color color;
		}

		public Canvas targetCanvas;
		public GameObject OSMPrefab;
		/// <summary>
		/// Static copy of OSMPrefab, set in Awake, so that the static NewOSM can read the prefab's
		/// alpha without an instance.
		/// </summary>
		protected static GameObject _osmPrefab;

		[Space(5)]
		[Range(0, 1)]
		public float spawnDelay = 0.2f;

		[Space(3)]
		public Color noticeColor = Color.yellow;
		public Color warningColor = Color.red;

		public Color discoveryColor = Color.blue + Color.red * 0.5f;

		public static List<OSMInstance> OSMQueue { get; protected set; } 

		public enum OSMType
		{
			DISCOVERY,
			NOTICE,
			PICKUP,
			WARNING
		}

		void Awake()
		{
			OSMQueue = new List<OSMInstance>();
			_osmPrefab = OSMPrefab;
			LocalGame.osmMachine = this;

			// Removing the handler before adding it keeps the static handler registered only once,
			// even when Awake runs on several objects.
			NotificationEvents.eventSpawnOSM.RemoveListener(NewOSM);
			NotificationEvents.eventSpawnOSM.AddListener(NewOSM);
		}

		void OnEnable()
		{
			StartCoroutine(ProcessOSMQueue());
		}

		void OnDisable()
		{
			StopCoroutine(ProcessOSMQueue());
		}

		public static void NewOSM(string message, Color color)
		{
			Color HUDcolor = _osmPrefab.GetComponent<TextMeshProUGUI>().color;

			OSMInstance instance;
			instance.message = message;
			// Only RGB is taken from the argument. For example, red with a prefab alpha of 0.8 is
			// queued as (1, 0, 0, 0.8).
			instance.color = new Color(color.r, color.g, color.b, HUDcolor.a);

			OSMQueue.Add(instance);
		}

		public void NewOSM(string message, GameObject prefab, Color color, OSMType osmType = OSMType.NOTICE)
		{
			Color HUDcolor = prefab.GetComponent<TextMeshProUGUI>().color;

			OSMInstance instance;
			instance.message = message;
			instance.color = new Color(color.r, color.g, color.b, HUDcolor.a);

			OSMQueue.Add(instance);
		}

		public void NewOSM(string message, OSMType osmType)
		{
			// PICKUP has no case below, so those messages keep this black.
			Color color = Color.black;
			switch (osmType)
			{
				case OSMType.DISCOVERY:
					color = discoveryColor;
					break;
				case OSMType.NOTICE:
					color = noticeColor;
					break;
				case OSMType.WARNING:
					color = warningColor;
					break;
			}

			NewOSM(message, color);
		}
		
		IEnumerator ProcessOSMQueue()
		{
			while (true)
			{
				// Wait OSM spawn delay
				yield return new WaitForSecondsRealtime(spawnDelay);

				// Check if OSM queue has messages
				if (OSMQueue.Count > 0)
				{
					// One message is shown per wait, so five queued messages with a spawnDelay of
					// 0.2 take about one second to appear.
					GameObject osmGO = Instantiate(OSMPrefab, targetCanvas.transform);
					// The copy stays inactive until its color and text are set, and is activated
					// only after that.
					osmGO.SetActive(false);

					OnScreenMessage osm = osmGO.GetComponent<OnScreenMessage>();
					osm.messageTextField.color = OSMQueue[0].color;
					osm.SetMessage(OSMQueue[0].message);
					OSMQueue.RemoveAt(0);

					osmGO.SetActive(true);
				}
			}
		}
	}

    public class NotificationEvents
    {
		[System.Serializable]
		public class EventSpawnOSM : UnityEngine.Events.UnityEvent<string, Color>
		{
		}
		public static EventSpawnOSM eventSpawnOSM = new EventSpawnOSM();
	}
}
