/*
 * Holds a material, its name, and the part category that the material was painted onto.
 */
using UnityEngine;

public class PartColor
{
    public string name;
    public string part_category;
    public Material mat;

    public PartColor(string name, string part_category, Material mat)
    {
        this.name = name;
        this.part_category = part_category;
        this.mat = mat;
    }
}
