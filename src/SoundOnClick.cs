/*
 * Plays the AudioSource on this object whenever the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(AudioSource))]
public class SoundOnClick : MonoBehaviour
{
	protected Button _button;
	protected AudioSource _source;

	private void Awake()
	{
		_button = GetComponent<Button>();
		_source = GetComponent<AudioSource>();

		// The required components guarantee both components exist when Awake runs.
		_button.onClick.AddListener(_source.Play);
	}
}
