using TMPro;
using UnityEngine;

namespace SolvoNix.Actors
{
    /// <summary>
    /// A floating damage number: shows its text, rises, fades over its last fadeTime seconds and
    /// removes itself after lifetime seconds. Emphasized numbers are shown larger; the prefab's
    /// Animator, off by default, is enabled for them by IFlyText.
    /// </summary>
    public class FlyText : MonoBehaviour
    {
        public TMP_Text textField;
        public float lifetime = 1f;
        public float fadeTime = 0.5f;
        public float floatSpeed = 1.5f;
        public float emphasisScale = 1.5f;

        private float age;
        private float startAlpha = 1f;

        private void Awake()
        {
            if (!textField)
                textField = GetComponentInChildren<TMP_Text>();
        }

        public void SetColor(Color color)
        {
            textField.color = color;
            startAlpha = color.a;
        }

        public void SetText(string text, bool emphasize)
        {
            textField.text = text;
            if (emphasize)
                transform.localScale *= emphasisScale;
        }

        private void Update()
        {
            age += Time.deltaTime;
            transform.position += Vector3.up * floatSpeed * Time.deltaTime;
            Color color = textField.color;
            color.a = startAlpha * Mathf.Clamp01((lifetime - age) / fadeTime);
            textField.color = color;
            if (age >= lifetime)
                Destroy(gameObject);
        }
    }
}
