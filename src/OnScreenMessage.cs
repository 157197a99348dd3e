using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fly text: shows its message, floats up, fades out over its last fadeTime seconds and removes
/// itself after lifetime seconds. Its text is a TextMeshPro or a legacy Text on the same object.
/// </summary>
public class OnScreenMessage : MonoBehaviour
{
	public Graphic messageTextField;
	public float lifetime = 2f;
	public float fadeTime = 0.5f;
	public float floatSpeed = 40f;

	private float _age;
	private float _startAlpha;

	private void Awake()
	{
		if (!messageTextField)
			messageTextField = GetComponent<TMP_Text>() ? GetComponent<TMP_Text>() : (Graphic)GetComponent<Text>();
	}

	private void Start()
	{
		_startAlpha = messageTextField.color.a;
	}

	public void SetMessage(string message)
	{
		if (messageTextField is TMP_Text tmp)
			tmp.text = message;
		else if (messageTextField is Text text)
			text.text = message;
	}

	private void Update()
	{
		_age += Time.unscaledDeltaTime;
		transform.localPosition += Vector3.up * floatSpeed * Time.unscaledDeltaTime;

		float fade = Mathf.Clamp01((lifetime - _age) / fadeTime);
		Color color = messageTextField.color;
		color.a = _startAlpha * fade;
		messageTextField.color = color;

		if (_age >= lifetime)
			Destroy(gameObject);
	}
}
