/*
 * Scrolls a row of shop items sideways and keeps at most maxVisibleItems children shown. Start
 * records each child and its screen position. OnLeft and OnRight move the window by one item, then
 * place the shown items into the first recorded slots in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemManager : MonoBehaviour
{
    public List<GameObject> items;
    public List<Vector3> positions;

    public int maxVisibleItems = 5;

    private int currentIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
        foreach(Transform n in transform)
        {
            items.Add(n.gameObject);
            positions.Add(n.GetComponent<RectTransform>().position);
        }

        // With 8 children and maxVisibleItems 5, items 5 to 7 are hidden and items 0 to 4 stay
        // shown.
        if (items.Count > maxVisibleItems)
        {
            int index = maxVisibleItems;
            foreach(var n in items)
            {
                if(index < items.Count)
                {
                    items[index].SetActive(false);
                }
                index += 1;
            }
        }
    }

    public void OnLeft()
    {
        if(currentIndex > 0)
        {
            currentIndex -= 1;
            items[currentIndex].SetActive(true);
            // After the decrement, this index points to the item that was last in the old window,
            // so that item is hidden.
            items[currentIndex + maxVisibleItems].SetActive(false);

            int index = 1;
            foreach (var n in items)
            {
                if(n.activeInHierarchy)
                {
                    n.GetComponent<RectTransform>().position = positions[index - 1];
                    index += 1;
                }
            }
        }
    }
    public void OnRight()
    {
        // The window moves only while an item past it remains; with 8 items and a window of 5,
        // currentIndex stops at 3.
        if(currentIndex + maxVisibleItems < items.Count)
        {
            items[currentIndex].SetActive(false);
            items[currentIndex + maxVisibleItems].SetActive(true);
            currentIndex += 1;

            int index = 1;
            foreach (var n in items)
            {
                if (n.activeInHierarchy)
                {
                    n.GetComponent<RectTransform>().position = positions[index - 1];
                    index += 1;
                }
            }
        }
    }
    
}
