/*
 * Creates a hidden panel with horizontal layout for one part category and sizes it to fit its
 * children; the static all_material keeps the material last chosen from the all color panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class bottomRightPartCategoryPanel
{
    public static string all_material;

    public string part_category_name;
    public string color_category = "all";
    public GameObject panel;
    public RectTransform recttransform;

    public bottomRightPartCategoryPanel(Transform parent, string name)
    {
        part_category_name = name;
        panel = new GameObject();
        panel.name = name;
        recttransform = panel.AddComponent<RectTransform>();
        recttransform.SetParent(parent);
        recttransform.localScale = new Vector3(1f, 1f, 1f);
        panel.AddComponent<HorizontalLayoutGroup>();
        panel.SetActive(false);
    }

    public void resize_panel()
    {
        float width = 0;
        // Iterating a RectTransform visits its direct children, so three 80-wide children give a
        // 240 by 120 panel.
        foreach (RectTransform child in recttransform)
        {
            width += child.rect.width;
        }
        recttransform.sizeDelta = new Vector2(width, 120);
    }
}
