/*
 * Quits the application in OnButtonClick, which Awake attaches to the sibling Button's onClick
 * only when useOnClickEvent is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
	[RequireComponent(typeof(Button))]
	public class QuitGameButton : MonoBehaviour
	{
		private Button button;
		public bool useOnClickEvent = true;

		void Awake()
		{
			button = GetComponent<Button>();

			if (useOnClickEvent)
			{
				button.onClick.AddListener(OnButtonClick);
			}
		}

		
		public void OnButtonClick()
		{
			Debug.Log("Quitting elegantly...");
			Application.Quit();
		}
	}
}
