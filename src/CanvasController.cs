/*
 * Keeps one static list of canvases shared by all instances. ShowCanvas enables only the canvases
 * whose object has that name and disables the rest; it does nothing when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanvasController
{
    static List<Canvas> canvasList = new List<Canvas>();

    public void AddCanvas(Canvas canvas)
    {
        canvasList.Add(canvas);
    }

    public static void ShowCanvas(string name)
    {
        if (canvasList.Find(item => item.gameObject.name == name) == null)
        {
            return;
        }
        foreach (Canvas canvas in canvasList)
        {
            canvas.enabled = canvas.gameObject.name == name;
        }
    }
}
