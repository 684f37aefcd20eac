// Stands in for the third-party paged scroll ScrollSnapRect with the project's go(), written from its caller (select_tune).
using System.Collections;
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour {
    public RectTransform content;
    public float pageWidth = 648f;
    public float pageHeight = 297f;

    public IEnumerator go() {
        do {
            yield return null;
        } while (!select_tune.Load);
        int count = System.Math.Min(select_tune.pagenum, content.childCount);
        for (int i = 0; i < count; i++) {
            content.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(i * pageWidth, 0);
        }
        content.sizeDelta = new Vector2(count * pageWidth, pageHeight);
    }
}
