/*
 * Keeps the parts the user has picked and rebuilds a list of them with a running total price.
 * refresh deletes the existing rows under recttransform and creates one row for each part flagged
 * head. Each row gets an image loaded from partController's asset bundle, a formatted price and a
 * remove button. The remove button deactivates its part, activates the first part of the same
 * category in partController.Parts, drops the part from the list and refreshes again. resize_panel
 * then fits the container height to the length of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class wishListController : MonoBehaviour
{
	public partController PartController;
	public RectTransform recttransform;
	public List<Part> wishListPart;
	public Text priceLabel;
	public int Price;

	public bool panelShowState = true;
	public Transform wishlist;

	public wishListController() {
		this.wishListPart = new List<Part> ();
	}

	public void panelOff() {
		this.wishlist.gameObject.SetActive (false);
		this.panelShowState = false;
	}
	public void panelOn() {
		this.wishlist.gameObject.SetActive (true);
		this.panelShowState = true;
	}

	/// <summary>
	/// Destroys each part's asset object before clearing the list. It does not rebuild the rows, so
	/// refresh must be called to update the panel.
	/// </summary>
	public void emptyWishListPart() {
		foreach(Part p in this.wishListPart) {
			Destroy(p.partAsset);
		}

		this.wishListPart.Clear ();
	}

	public void refresh() {
		Debug.Log("refreshed");
		this.Price = 0;
		this.priceLabel.text = "0" + string.Empty;

		// Iterating a RectTransform yields its child transforms. Destroy takes effect only at the
		// end of the frame, so the old rows are still children while the new ones are added.
		foreach (RectTransform objects in this.recttransform) {
			Destroy (objects.gameObject);
		}

		foreach (Part part in this.wishListPart) {

			// Only parts with head set get a row and add to Price. Other parts stay in the list
			// without a row.
			if (part.head == true) {
				part.activatePart ();
				this.Price += part.price;
				this.priceLabel.text = GetThousandCommaText (this.Price.ToString () + "");
				//child gameobject(part)
				GameObject child = new GameObject ();
				child.name = part.partName;
				child.AddComponent<RectTransform> ();
				child.AddComponent<RectMask2D> ();
				child.AddComponent<Image> ().color = new Color32 (81, 81, 81, 255);
				child.transform.SetParent (this.recttransform);

				this.recttransform.GetComponent<VerticalLayoutGroup> ().childAlignment = TextAnchor.UpperLeft;
				this.recttransform.GetComponent<VerticalLayoutGroup> ().padding.left = 0;
				this.recttransform.GetComponent<VerticalLayoutGroup> ().childForceExpandWidth = false;
				this.recttransform.GetComponent<VerticalLayoutGroup> ().childForceExpandHeight = false;

				child.GetComponent<RectTransform> ().sizeDelta = new Vector2 (136, 42);
				child.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);

				//child images
				GameObject child_image = new GameObject ();
				child_image.name = "part_image";
				child_image.AddComponent<RectTransform> ();
				child_image.AddComponent<Button> ();
				child_image.transform.SetParent (child.transform);
				child_image.AddComponent<Image> ();
				// The sprite is looked up in the asset bundle by the name of the part's asset
				// object.
				child_image.GetComponent<Image> ().sprite = this.PartController.assetBundle.LoadAsset<Sprite> (part.partAsset.name);
				child_image.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-35, 0);
				child_image.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				child_image.GetComponent<RectTransform> ().sizeDelta = new Vector2 (40, 40);

				//child Text
				GameObject child_price = new GameObject ();
				child_price.name = "part_price";
				child_price.AddComponent<RectTransform> ();
				child_price.AddComponent<Text> ();
				child_price.transform.SetParent (child.transform);
				child_price.GetComponent<Text> ().text = GetThousandCommaText (part.price + "");
				child_price.GetComponent<Text> ().font = Resources.GetBuiltinResource (typeof(Font), "Arial.ttf") as Font;
				child_price.GetComponent<Text> ().fontSize = 11;
				child_price.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (25, -10);
				child_price.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				child_price.GetComponent<RectTransform> ().sizeDelta = new Vector2 (60, 30);
				//child button x
				GameObject child_x_button = new GameObject ();
				child_x_button.name = "x_button";
				child_x_button.AddComponent<RectTransform> ();
				child_x_button.AddComponent<Button> ();
				child_x_button.transform.SetParent (child.transform);
				child_x_button.AddComponent<Image> ();
				child_x_button.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("wishlist/x");
				child_x_button.GetComponent<Button> ().targetGraphic = child_x_button.GetComponent<Image> ();
				child_x_button.GetComponent<RectTransform> ().SetParent (child_x_button.transform);
				child_x_button.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (48, 0);
				child_x_button.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				child_x_button.GetComponent<RectTransform> ().sizeDelta = new Vector2 (15, 15);

				// The lambda captures this iteration's part, so each button removes its own part.
				// Find takes the first part in partController.Parts whose category matches.
				child_x_button.GetComponent<Button> ().onClick.AddListener (() => {
					part.inactivatePart();
					partController.Parts.Find(item=>item.partCategory == part.partCategory).activatePart();
					this.wishListPart.Remove(part);
					this.refresh();
				});
			}
		}
		this.resize_panel ();




	}

	public void resize_panel() {
		//resize panel
		if (this.wishListPart.Count > 3) {
			this.recttransform.GetComponent<RectTransform> ().sizeDelta = new Vector2 (136, 42 * this.wishListPart.Count);
			this.recttransform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 21 * (this.wishListPart.Count - 3));
		} else {
			this.recttransform.GetComponent<RectTransform> ().sizeDelta = new Vector2 (136, 126);
			this.recttransform.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		}
	}

	/// <summary>
	/// Parses the string as an int and adds group separators from the current culture, so "1234567"
	/// becomes 1,234,567 when the separator is a comma. Text that is not a number, or is out of int
	/// range, makes int.Parse throw.
	/// </summary>
	public static string GetThousandCommaText(string data) {
		return string.Format("{0:#,##0}", int.Parse(data));
	}

}
