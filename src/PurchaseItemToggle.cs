/*
 * Keeps a row at a fixed share of its starting height. Start records the height once, and every
 * frame resets the scale and sets the height to start × itemScale. For example, 100 px at 0.8
 * gives 80 px each frame, without shrinking further.
 */
using UnityEngine;

public class PurchaseItemToggle : MonoBehaviour
{
    [SerializeField]
    [Range(0.0001f, 1f)]
    private float itemScale = 0.8f;

    public float ItemScale => itemScale;

    /// <summary>
    /// -1 until Start measures the row.
    /// </summary>
    float startHeight = -1f;
    // Start is called before the first frame update
    void Start()
    {
        startHeight = gameObject.GetComponent<RectTransform>().rect.height;
    }

    // Update is called once per frame
    void Update()
    {
        AutosizeQuantifierRow();
    }

    private void AutosizeQuantifierRow()
    {
        float maxHeight = startHeight * itemScale;

        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.localScale = new Vector3(1, 1, 1);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, maxHeight);

    }
}
