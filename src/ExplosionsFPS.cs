/*
 * Shows the frame rate: Update counts frames, and each time a second of frame time has passed it
 * stores that count for OnGUI to draw.
 */
using UnityEngine;

public class ExplosionsFPS : MonoBehaviour
{

	private readonly GUIStyle guiStyleHeader = new GUIStyle();

	private float timeleft;
	private float fps = 0;
	private int frames;

	void Awake()
	{

		guiStyleHeader.fontSize = 14;
		guiStyleHeader.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
	}


	void OnGUI()
	{

		GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int)fps, guiStyleHeader);
	}

	void Update()
	{

		timeleft -= Time.deltaTime;
		++frames;

		if (timeleft <= 0.0)
		{
			fps = frames;

			timeleft = 1;
			frames = 0;
		}
	}
}
