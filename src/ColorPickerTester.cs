/*
 * Recolors the selected category's colorable parts. Each colorChanged copies the template
 * material, tints it, assigns it to every renderer of those parts and records it in the shared
 * PartMatList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorPickerTester : MonoBehaviour
{
    public static List<PartColor> PartMatList = new List<PartColor>();

    public Material mat;
    public GameObject panel;

    public void panelOff()
    {
        panel.SetActive(false);
    }

    public void colorChanged(Color color)
    {
        string category = partController.selectedPartCategory;
        Material customMat = new Material(mat);
        customMat.SetColor("_Color", color);
        foreach (Part part in partController.Parts.FindAll(item => item.partCategory == category && item.colorable))
        {
            foreach (Renderer renderer in part.partAsset.GetComponentsInChildren<Renderer>())
            {
                renderer.material = customMat;
            }
        }
        // Removing first keeps at most one entry per category, so the newest color replaces any
        // earlier one.
        PartMatList.RemoveAll(item => item.part_category == category);
        PartMatList.Add(new PartColor("custom", category, customMat));
    }
}
