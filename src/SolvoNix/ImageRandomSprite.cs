/*
 * Puts a random sprite from a serialized list onto the sibling Image, at Awake, OnEnable or Start
 * as the flags choose, or on an explicit SetImageSprite call; ExecuteAlways runs these hooks in
 * edit mode too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
    [ExecuteAlways]
    [RequireComponent(typeof(Image))]
    public class ImageRandomSprite : MonoBehaviour
    {
        [SerializeField]
        bool setOnEnable = true;
        [SerializeField]
        List<Sprite> sprites;
        [SerializeField]
        bool setOnAwake;
        [SerializeField]
        bool setOnStart;

        Image image;

        void Awake()
        {
            image = GetComponent<Image>();

            if (setOnAwake) {
                SetImageSprite();
            }
        }
        private void OnEnable() {
            if (setOnEnable) {
                SetImageSprite();
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            if (setOnStart) {
                SetImageSprite();
            }
        }

        public void SetImageSprite() {
            if (sprites.Count > 0) {
                // Random.Range with ints excludes the upper bound, so three sprites give index 0,
                // 1 or 2; an empty list keeps the current sprite.
                image.sprite = sprites[Random.Range(0, sprites.Count)];
            }
        }
    }
}
