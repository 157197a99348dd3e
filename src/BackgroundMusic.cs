using UnityEngine;

/// <summary>
/// Loops its AudioSource's clip for the whole game; it registers itself as LocalGame.backgroundMusic.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BackgroundMusic : MonoBehaviour
{
	private void Awake()
	{
		LocalGame.backgroundMusic = this;
	}

	private void Start()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.loop = true;
		source.Play();
	}
}
