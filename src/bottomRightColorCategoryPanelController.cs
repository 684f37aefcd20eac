/*
 * Creates one color panel for each of five fixed categories. Each category's materials load from
 * the Resources folder Materials/<category> and are also appended to the shared
 * bottomRightColorCategoryPanel.materials list; all panels can be hidden at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class bottomRightColorCategoryPanelController
{
    /// <summary>
    /// Part categories that the all panel paints when no single part is selected.
    /// </summary>
    public static List<string> colorableAllPartCategory = new List<string> {
        "frontbumper", "frontlip", "sideskirt", "sidelip", "rearbumper", "rearlip", "hood", "roof", "trunk", "body",
        "sidemirror", "door", "shark", "spoiler" };

    public List<bottomRightColorCategoryPanel> bottomRightColorCategoryPanels = new List<bottomRightColorCategoryPanel>();

    public bottomRightColorCategoryPanelController(Transform rightPanel, ColorPickerTester colorPickerTester, wheelController WheelController, wishListController WishListController)
    {
        // Reassigned on each construction, so the shared list holds only the materials loaded by
        // the latest controller.
        bottomRightColorCategoryPanel.materials = new List<Material>();
        foreach (string colorCategory in new string[] { "all", "wheel", "brake", "grill", "alpha" })
        {
            Material[] categoryMaterials = Resources.LoadAll<Material>("Materials/" + colorCategory);
            bottomRightColorCategoryPanel.materials.AddRange(categoryMaterials);
            bottomRightColorCategoryPanels.Add(new bottomRightColorCategoryPanel(rightPanel, colorCategory, categoryMaterials, WheelController));
        }
    }

    public void off_color_category_panels()
    {
        foreach (bottomRightColorCategoryPanel panel in bottomRightColorCategoryPanels)
        {
            panel.panel.SetActive(false);
        }
    }
}
