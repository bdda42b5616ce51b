/*
 * Resizes this panel to fit its active children, taking the parent's height as room for totalitems
 * of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradesScaler : MonoBehaviour
{
    public float totalitems;
    public float lowpoint;
    public float items;

    IEnumerator Start()
    {
        // Waiting half a second lets children that deactivate themselves in their own Start be
        // counted in their final state.
        yield return new WaitForSeconds(0.5F);
        items = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
                items += 1;
        }
        lowpoint = transform.parent.gameObject.GetComponent<RectTransform>().rect.height / totalitems;
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        // Raises the bottom edge by one slot per missing item: parent height 1000, totalitems 10
        // and 7 active give a slot of 100 and an offset of 300.
        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, lowpoint * (totalitems - items));
    }

    /// <summary>
    /// Repeats Start's count and resize, for use after children are shown or hidden.
    /// </summary>
    public void ResetSize()
    {
        items = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
                items += 1;
        }
        lowpoint = transform.parent.gameObject.GetComponent<RectTransform>().rect.height / totalitems;
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, lowpoint * (totalitems - items));
    }
}
