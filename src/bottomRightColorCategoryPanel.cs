/*
 * Builds one hidden panel of square buttons, one for each material in a color category. Clicking a
 * button sends that material to paint. paint picks the target parts from
 * wheelController.PartsWheel or partController.Parts, based on the panel name and whether a single
 * part is selected. It then records the choice in ColorPickerTester.PartMatList. The static
 * materials list is shared by every panel and is filled by the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class bottomRightColorCategoryPanel
{
    public static List<Material> materials;

    public string color_category_name;
    public GameObject panel;
    public RectTransform recttransform;
    wheelController WheelController;

    public bottomRightColorCategoryPanel(Transform parent, string name, Material[] categoryMaterials, wheelController WheelController)
    {
        this.WheelController = WheelController;
        color_category_name = name;
        panel = new GameObject();
        panel.name = name;
        recttransform = panel.AddComponent<RectTransform>();
        recttransform.SetParent(parent);
        recttransform.localScale = new Vector3(1f, 1f, 1f);
        // The panel is 60 wide per material, so 4 materials give a 240 by 60 panel holding four
        // 50-wide buttons.
        recttransform.sizeDelta = new Vector2(60 * categoryMaterials.Length, 60);
        foreach (Material material in categoryMaterials)
        {
            GameObject button = new GameObject();
            button.name = material.name;
            button.AddComponent<RectTransform>();
            button.AddComponent<Button>();
            button.transform.SetParent(panel.transform);
            button.AddComponent<Image>();
            button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            // Since C# 5 each foreach pass gets its own material variable, so every listener
            // paints the material of its own button.
            button.GetComponent<Button>().onClick.AddListener(() => {
                paint(material);
            });
        }
        panel.SetActive(false);
    }

    public void actvie_panel()
    {
        panel.SetActive(true);
    }

    void paint(Material material)
    {
        string category = partController.selectedPartCategory;
        // The wheel panel ignores any selected part and paints slot 1 of every wheel part whose
        // category matches the wheel controller's current category.
        if (color_category_name == "wheel")
        {
            category = WheelController.wheelPartCategory;
            foreach (Part part in wheelController.PartsWheel.FindAll(item => item.partCategory == category))
            {
                part.setMaterial(1, material.name);
            }
        }
        else if (!string.IsNullOrEmpty(partController.selectedPart))
        {
            // Maps the selected asset name to its partName, so every part that shares that name
            // gets the material in the selected colorable slot.
            string partName = partController.Parts.Find(item => item.partAsset.name == partController.selectedPart).partName;
            foreach (Part part in partController.Parts.FindAll(item => item.partName == partName))
            {
                part.material = material.name;
                part.setMaterial(partController.selectedColorableNumber, material.name);
            }
        }
        else
        {
            // With no part selected, the all panel paints every part whose category is in
            // colorableAllPartCategory and stores the material in
            // bottomRightPartCategoryPanel.all_material; other panels paint the current
            // partController category.
            if (color_category_name == "all")
            {
                category = "all";
                bottomRightPartCategoryPanel.all_material = material.name;
            }
            foreach (Part part in partController.Parts.FindAll(item => category == "all" ? bottomRightColorCategoryPanelController.colorableAllPartCategory.Contains(item.partCategory) : item.partCategory == category))
            {
                part.material = material.name;
                part.setAllMaterial(material.name);
            }
        }
        // Removing before adding replaces the entry for the painted category, so repeated clicks
        // on one category do not pile up entries from this method.
        ColorPickerTester.PartMatList.RemoveAll(item => item.part_category == category);
        ColorPickerTester.PartMatList.Add(new PartColor(material.name, category, material));
    }
}
