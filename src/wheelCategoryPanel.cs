/*
 * Wraps one wheel category panel and fills it with wheel buttons. Each button starts
 * partController.downloadWheel for its wheel when clicked, and its image is downloaded and shown
 * on it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class wheelCategoryPanel
{
    public GameObject panel;

    public wheelCategoryPanel(GameObject panel)
    {
        this.panel = panel;
    }

    public IEnumerator addWheel(partController PartController, JSONObject wheel)
    {
        GameObject button = new GameObject();
        button.name = wheel["wheel_name"].str;
        button.AddComponent<RectTransform>();
        button.AddComponent<Button>();
        button.transform.SetParent(panel.transform);
        button.AddComponent<RawImage>();
        button.GetComponent<Button>().onClick.AddListener(() => {
            PartController.StartCoroutine(PartController.downloadWheel(wheel));
        });
        using (WWW www = new WWW("http://" + wheel["img_url"].str))
        {
            yield return www;
            // The 4 by 4 size is only a starting size; LoadImageIntoTexture replaces it with the
            // downloaded image's size.
            Texture2D texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
            www.LoadImageIntoTexture(texture);
            button.GetComponent<RawImage>().texture = texture;
        }
    }
}
