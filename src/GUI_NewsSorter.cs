/*
 * Stacks news widgets vertically: each widget from index 1 on is moved to the previous widget's y
 * minus that widget's full height, leaving widget 0 as the anchor. OnEnable restacks when the
 * panel is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GUI_NewsSorter : MonoBehaviour
{
    public List<GameObject> newsWidgets;

    public GUI_NewsSorter()
    {
        newsWidgets = new List<GameObject>();
    }

    public void OnEnable()
    {
        PositionNews();
    }

    public float GetHeight(Transform widget)
    {
        float result;
        result = new float();
        // Extents are half-sizes, so doubling gives the full height.
        result = NGUIMath.CalculateAbsoluteWidgetBounds(widget).extents.y * 2;
        return result;
    }

    public void PositionNews()
    {
            if (newsWidgets.Count > 1)
            {
                for (int i = 1; i < newsWidgets.Count; i++)
                    newsWidgets[i].transform.position = new Vector3(newsWidgets[i].transform.position.x, newsWidgets[i - 1].transform.position.y - GetHeight(newsWidgets[i - 1].transform), newsWidgets[i].transform.position.z);
            }
    }
}
