using UnityEngine;

namespace BranoTia.FreshUI
{
	/// <summary>
	/// The scene's maker of dialogs and toasts: each is a copy of its prefab under this canvas.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public static UIManager Instance { get; private set; }

		[SerializeField]
		private Modal _modalPrefab;

		[SerializeField]
		private Notification _notificationPrefab;

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		/// <summary>
		/// Returned hidden; the buttons' keys are their labels.
		/// </summary>
		public Modal CreateOKCancelModal(string title, string message, string okText, string cancelText)
		{
			Modal modal = Instantiate(_modalPrefab, transform);
			modal.HideInstant();
			modal.SetTitle(title);
			modal.TextBlock(message);
			modal.ActionButton(okText);
			modal.CancelButton(cancelText);
			return modal;
		}

		/// <summary>
		/// Shown at once; it hides after the timeout and is destroyed when its fade ends.
		/// </summary>
		public Notification CreateNotification(string message, float timeout)
		{
			Notification notification = Instantiate(_notificationPrefab, transform);
			notification.Message = message;
			notification.OnHide(n => Destroy(n.gameObject, 0.25f));
			notification.Show();
			return notification.Timeout(timeout);
		}
	}
}
