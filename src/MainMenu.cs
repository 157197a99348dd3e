using UnityEngine;

/// <summary>
/// The main menu screen; it registers itself as LocalGame.mainMenu.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public Canvas MainMenuCanvas;

	private void Awake()
	{
		LocalGame.mainMenu = this;
	}

	public void HideMainMenu()
	{
		gameObject.SetActive(false);
		MainMenuCanvas.enabled = false;
	}
}
