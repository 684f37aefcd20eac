/*
 * Keeps a static wish list of parts and redraws it as a vertical list of rows, each with the
 * part's price and a remove button, plus a running total. The constructor must run before refresh:
 * it creates the list, uses the first child of the given panel as the container and takes
 * newUIscript's label for the total. refresh destroys and rebuilds every row, reactivating each
 * listed part, and resize_panel then fits the container height to the row count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class wishlist_controller : MonoBehaviour
{
    /// <summary>
    /// Static, so the list, label and container are shared by every caller and by the static
    /// methods.
    /// </summary>
    public static RectTransform recttransform;
    public static List<Part> wish_list_part;
    public static Text price_label;
    public static int Price;

    public wishlist_controller(Transform newPanel)
    {
        price_label = newUIscript.price_label_;
        wish_list_part = new List<Part>();
        recttransform = newPanel.transform.GetChild(0).GetComponent<RectTransform>();
    }

    /// <summary>
    /// Every call rebuilds from zero: the price and label are reset and the old rows destroyed,
    /// then each part adds its price and a row.
    /// </summary>
    public static void refresh()
    {
        Price = 0;
        price_label.text = 0 + string.Empty;

        foreach (RectTransform child in recttransform)
        {
            Destroy(child.gameObject);
        }

        foreach (var part in wish_list_part)
        {
            // Each listed part is activated on every refresh, so the model shows all wish-list
            // parts after a redraw.
            part.activatePart();
            Price += part.price;
            price_label.text = GetThousandCommaText(Price.ToString());
            GameObject panel_1 = new GameObject();
            panel_1.name = part.partName;
            panel_1.AddComponent<RectTransform>();
            panel_1.transform.SetParent(recttransform);
            // Layout settings are reapplied for each row; they left-align the rows with 20 units
            // of left padding and keep children at their own sizes.
            recttransform.GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.UpperLeft;
            recttransform.GetComponent<VerticalLayoutGroup>().padding.left = 20;
            recttransform.GetComponent<VerticalLayoutGroup>().childForceExpandWidth = false;
            recttransform.GetComponent<VerticalLayoutGroup>().childForceExpandHeight = false;
            panel_1.GetComponent<RectTransform>().sizeDelta = new Vector2(116, 42);
            panel_1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            GameObject image_part = new GameObject();
            image_part.name = "part_image";
            image_part.AddComponent<RectTransform>();

            image_part.AddComponent<Button>();
            image_part.transform.SetParent(panel_1.transform);

            image_part.AddComponent<Image>();

            // The part sprite is loaded from newUIscript's asset bundle by part name.
            image_part.GetComponent<Image>().sprite = newUIscript.assetbundle.LoadAsset<Sprite>(part.partName);
            Debug.Log(part.partName);
            image_part.GetComponent<RectTransform>().anchoredPosition = new Vector2(-35, 0);
            image_part.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            image_part.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);

            GameObject part_price = new GameObject();
            part_price.name = "part_price";
            part_price.AddComponent<RectTransform>();
            part_price.AddComponent<Text>();
            part_price.transform.SetParent(panel_1.transform);
            part_price.GetComponent<Text>().text = GetThousandCommaText(part.price.ToString());
            part_price.GetComponent<Text>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            part_price.GetComponent<Text>().fontSize = 11;
            part_price.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -10);
            part_price.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            part_price.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 30);


            GameObject x_button = new GameObject();
            x_button.name = "x_button";
            x_button.AddComponent<RectTransform>();

            x_button.AddComponent<Button>();
            x_button.transform.SetParent(panel_1.transform);

            x_button.AddComponent<Image>();

            x_button.GetComponent<Image>().sprite = Resources.Load<Sprite>("wishlist/x");
            x_button.GetComponent<Button>().targetGraphic = x_button.GetComponent<Image>();
            x_button.GetComponent<RectTransform>().SetParent(x_button.transform);
            x_button.GetComponent<RectTransform>().anchoredPosition = new Vector2(38, 0);
            x_button.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            x_button.GetComponent<RectTransform>().sizeDelta = new Vector2(15, 15);
            // Removing a row hides the part, activates the first part in
            // partController.Parts with the same category, removes it from the
            // list and calls refresh, which rebuilds every row and listener.
            x_button.GetComponent<Button>().onClick.AddListener(() =>
            {
                part.inactivatePart();

                partController.Parts
                    .Find(item => item.partCategory == part.partCategory)
                    .activatePart();

                wish_list_part.Remove(part);
                refresh();
            });
        }

        resize_panel();
    }

    /// <summary>
    /// Rows are 42 units tall, and up to three fit in the fixed 126-unit container. Beyond that the
    /// height becomes 42 per row and the container is shifted up by half the extra height, so 5
    /// rows give height 210 and y 42.
    /// </summary>
    public static void resize_panel()
    {
        if (wish_list_part.Count > 3)
        {
            recttransform.GetComponent<RectTransform>().sizeDelta = new Vector2(136, 42 * wish_list_part.Count);
            recttransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 21 * (wish_list_part.Count - 3));
        }
        else
        {
            recttransform.GetComponent<RectTransform>().sizeDelta = new Vector2(136, 126);
            recttransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Same thousands formatting as in select_tune; zero yields "0".
    /// </summary>
    public static string GetThousandCommaText(string data)
    {
        return string.Format("{0:#,##0}", int.Parse(data));
    }
}
