/*
 * On a click, deactivates every listed tab and then activates this button's own tab, so only that
 * tab shows. Because deactivation comes first, myTab may also be in the list.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

[RequireComponent(typeof(Button))]
public class SelectedTabHighlight : MonoBehaviour {
    public GameObject myTab;
    public List<GameObject> tabs;

    void Awake () {
        GetComponent<Button>().onClick.AddListener(OnTabClick);
    }
	
    void OnTabClick() {
        for (int i=0; i<tabs.Count; i++) {
            tabs[i].SetActive(false);
        }

        if (myTab) {
            myTab.SetActive(true);
        }
    }
}
