/*
 * Builds the paged wish-list view of chosen parts with a running total price, and drives three
 * dialogs: saving a named tune, sending a purchase request, and exiting. Each dialog moves through
 * its step panels in button handlers. Save and buy then start a coroutine that posts JSON to the
 * server and, on success, asks MypageCanvas to reload its tune list. Those handlers also set the
 * shared timer flag, which makes Update close every dialog three seconds later. load_tune rebuilds
 * the pages from WishListController.wishListPart, and remove_page clears the old pages before each
 * rebuild, as the trash button does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class select_tune : MonoBehaviour
{
    /// <summary>
    /// Source of the wish-list parts that load_tune, upload_save and upload_buy read, and whose
    /// list the trash and magnify buttons edit.
    /// </summary>
    public wishListController WishListController;
    public SaveCanvas saveCanvas;
    public partController PartController;
    
    
    public RectTransform recttransform;
    /// <summary>
    /// Parent of the generated page grids; remove_page destroys all of its children.
    /// </summary>
    public RectTransform Panel_scroll_snap;
    /// <summary>
    /// Holds the ScrollSnapRect whose go coroutine is started after the pages are rebuilt.
    /// </summary>
    public RectTransform Panel_script;
    
    public Button left;

    public Button right;
    
    public Text Label_PartCount;
    public Text Label_TotalPrice;
    /// <summary>
    /// Sum of the wish-list prices, reset to zero at the start of each load_tune.
    /// </summary>
    public int Int_TotalPrice;

    /// <summary>
    /// False while load_tune rebuilds the pages and true once it finishes, including when the list
    /// is empty.
    /// </summary>
    public static bool Load = false;
    /// <summary>
    /// Number of eight-item pages built by the last load_tune, shared statically.
    /// </summary>
    public static int pagenum;
    public Transform confirm_save;
    public Transform confirm_save_step_1;
    public InputField Edittext_slotname;
    public Transform confirm_save_step_2;
    /// <summary>
    /// Slot name taken from Edittext_slotname and sent as the name field of the save request.
    /// </summary>
    public string slotname;
    /// <summary>
    /// When true, Update counts _timer up and closes all dialogs after three seconds.
    /// </summary>
    bool timer = false;
    float _timer;

    public Transform confirm_buy;
    public Transform confirm_buy_step_1;

    /// <summary>
    /// Sent as the nearest field of the purchase request; reset to false each time the buy dialog
    /// opens.
    /// </summary>
    public bool nearest_checked = false;
    public Button check;
    public Transform confirm_buy_step_2;
    public Text Text_placeholder;
    public Text Text_email;
    
    public Transform confirm_buy_step_3;
    
    public Transform confirm_exit;
    public Transform confirm_exit_step_1;
    /// <summary>
    /// Set once a save or buy request has started; show_confirm_exit then closes the canvas without
    /// asking.
    /// </summary>
    public bool saved = false;
    
    public MyPageCanvas MypageCanvas;
    
    /// <summary>
    /// Grid cell and background size of each wish-list item; part_width and part_height size the
    /// part image inside it.
    /// </summary>
    float item_width = 156;
    float item_height = 146;
    float part_width = 120;
    float part_height = 120;
    
    /// <summary>
    /// Opens the save dialog at its first step, the name entry.
    /// </summary>
    public void show_confirm_save()
    {
        confirm_save.gameObject.SetActive(true);
        confirm_save_step_1.gameObject.SetActive(true);
        confirm_save_step_2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Ignores an empty slot name. Otherwise it moves to the second step, starts the close timer,
    /// marks the tune saved and starts the upload.
    /// </summary>
    public void save_step1_ok()
    {
        if (Edittext_slotname.text != string.Empty)
        {
            slotname = Edittext_slotname.text;
            confirm_save_step_1.gameObject.SetActive(false);
            confirm_save_step_2.gameObject.SetActive(true);
            timer = true;
            saved = true;
            StartCoroutine(upload_save());
        }
    }
    /// <summary>
    /// Hides both save steps; the outer confirm_save panel stays active until initial runs.
    /// </summary>
    public void save_step2_ok()
    {
        confirm_save_step_1.gameObject.SetActive(false);
        confirm_save_step_2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens the buy dialog only when partController.Parts is not empty, and resets the nearest
    /// flag to unchecked.
    /// </summary>
    public void show_confirm_buy()
    {
        if (partController.Parts.Count != 0)
        {
            nearest_checked = false;
            confirm_buy.gameObject.SetActive(true);
            confirm_buy_step_1.gameObject.SetActive(true);
            confirm_buy_step_2.gameObject.SetActive(false);
            confirm_buy_step_3.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Flips nearest_checked and shows the check image at full alpha when checked, fully
    /// transparent when not.
    /// </summary>
    public void nearest_toggle()
    {
        nearest_checked = !nearest_checked;
        if (nearest_checked)
        {
            check.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        else
        {
            check.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        }
    }
    /// <summary>
    /// Moves to the email step and fills both the placeholder and the email text with user.Email
    /// when one is known; otherwise the fields keep their previous text.
    /// </summary>
    public void buy_step1_ok()
    {       
        confirm_buy_step_1.gameObject.SetActive(false);
        confirm_buy_step_2.gameObject.SetActive(true);
        if (user.Email != null)
        {
            Text_placeholder.text = user.Email;
            Text_email.text = user.Email;
        }
    }
    public void buy_step1_cancel()
    {
        initial();
    }
    
    /// <summary>
    /// Proceeds only when the email text is non-empty. It starts the purchase upload, marks the
    /// tune saved and starts the three-second close timer.
    /// </summary>
    public void buy_step2_ok()
    {
        if (Text_email.text != string.Empty)
        {
            confirm_buy_step_2.gameObject.SetActive(false);
            confirm_buy_step_3.gameObject.SetActive(true);
            StartCoroutine(upload_buy());
            saved = true;
            timer = true;
        }

    }

    public void buy_step3_ok()
    {
        confirm_buy_step_3.gameObject.SetActive(false);
    }

    /// <summary>
    /// When something was already saved or bought, clears the pages and closes the canvas at once;
    /// otherwise it asks for confirmation first.
    /// </summary>
    public void show_confirm_exit()
    {
        if (saved)
        {
            remove_page();
            saveCanvas.offCanvas();
        }
        else
        {
            confirm_exit.gameObject.SetActive(true);
            confirm_exit_step_1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Confirmed exit: hides every dialog, destroys the pages and closes the canvas.
    /// </summary>
    public void exit_step1_ok()
    {
        initial();
        remove_page();
        saveCanvas.offCanvas();
    }

    public void exit_step1_cancel()
    {
        confirm_exit.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the three outer dialog panels; their inner step panels keep their state until the next
    /// show_ call resets them.
    /// </summary>
    public void initial()
    {
        confirm_save.gameObject.SetActive(false);
        confirm_buy.gameObject.SetActive(false);
        confirm_exit.gameObject.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Three seconds after a save or buy starts, closes the save and buy result steps and then
        // every dialog. It clears the flag, so this fires once per start.
        if (timer)
        {
            _timer += Time.deltaTime;
            if (_timer >= 3)
            {
                _timer = 0;
                timer = false;
                save_step2_ok();
                buy_step3_ok();
                initial();
            }
        }
    }

    public void pre_page()
    {
    }

    public void show()
    {
        Debug.Log("hi");
    }
    public void save_tune()
    {
        StartCoroutine(upload_save());
    }
    
   

    /// <summary>
    /// Destroys every page grid under Panel_scroll_snap. Unity defers Destroy to the end of the
    /// frame, so the old children still exist while a following load_tune builds new ones in the
    /// same call.
    /// </summary>
    public void remove_page()
    {
        foreach (RectTransform child in Panel_scroll_snap.transform)
        {
            Destroy(child.gameObject);
        }
    }
    
    /// <summary>
    /// Rebuilds the wish-list pages from scratch. It resets the total and sets the count label,
    /// then creates one grid of up to eight items per page, adding each part's price to the total
    /// as it goes.
    /// </summary>
    public void load_tune()
    {
        Load = false;
        Int_TotalPrice = 0;
        // The label shows 0 and keeps it when the list is empty, because GetThousandCommaText is
        // called only inside the item loop.
        Label_TotalPrice.text = 0 + string.Empty;
        Label_PartCount.text = "총 " + WishListController.wishListPart.Count + "개 부품";
        if (WishListController.wishListPart.Count != 0)
        {
            Load = false; 
            // Eight items per page; for example, 19 parts give CeilToInt(2.375) = 3 pages.
            pagenum = Mathf.CeilToInt(WishListController.wishListPart.Count / 8f);
            for (var j = 0; j < pagenum; j++)
            {
                GameObject panel_GridLayout = new GameObject();
                panel_GridLayout.name = "GridLayout_" + j;
                panel_GridLayout.AddComponent<RectTransform>();
                panel_GridLayout.AddComponent<GridLayoutGroup>();
                panel_GridLayout.transform.SetParent(Panel_scroll_snap);
                // Each page is a fixed 648 by 297 grid of 156 by 146 cells with 8-unit spacing,
                // anchored upper left.
                panel_GridLayout.GetComponent<RectTransform>().sizeDelta = new Vector2(648, 297);
                panel_GridLayout.GetComponent<GridLayoutGroup>().childAlignment = TextAnchor.UpperLeft;
                panel_GridLayout.GetComponent<GridLayoutGroup>().cellSize = new Vector2(item_width, item_height);
                panel_GridLayout.GetComponent<GridLayoutGroup>().spacing = new Vector2(8, 8);
                panel_GridLayout.transform.localScale = new Vector3(1, 1, 1);
               
                // Full pages hold eight items and the last page holds the remainder, so for 19
                // parts the third page gets 19 - 2 * 8 = 3.
                var addcount = 8;
                if (j == pagenum - 1)
                {
                    addcount = WishListController.wishListPart.Count - j * 8;
                }

                for (var i = 0; i < addcount; i++)
                {
                    // j * 8 + i maps page and slot back to the wish-list index; page 2, slot 1 is
                    // index 17. The part is declared inside the loop, so each button's listener
                    // captures its own part.
                    Part part = WishListController.wishListPart[j * 8 + i];
                    // The total is reformatted after every item, so the label ends with the sum of
                    // all parts.
                    Int_TotalPrice += part.price;
                    Label_TotalPrice.text = GetThousandCommaText(Int_TotalPrice.ToString());
                    
                    GameObject panel_1 = new GameObject();
                    panel_1.name = "Panel_"+part.partName;
                    panel_1.AddComponent<RectTransform>();
                    panel_1.transform.SetParent(panel_GridLayout.transform);
                    panel_1.GetComponent<RectTransform>().sizeDelta = new Vector2(116, 42);
                    panel_1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    
                    GameObject image_part = new GameObject();
                    image_part.name = "Image_part" + part.partName;
                    image_part.AddComponent<RectTransform>();
                    image_part.AddComponent<Button>();
                    image_part.transform.SetParent(panel_1.transform);
                    image_part.AddComponent<Image>();
                    // The part image comes from PartController's asset bundle and is looked up by
                    // the part asset's name.
                    image_part.GetComponent<Image>().sprite = PartController.assetBundle.LoadAsset<Sprite>(part.partAsset.name);
                    image_part.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -8);
                    image_part.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    image_part.GetComponent<RectTransform>().sizeDelta = new Vector2(part_width, part_height);
                   
                    GameObject image_background = new GameObject();
                    image_background.name = "Image_background" + part.partName;
                    image_background.AddComponent<RectTransform>();
                    image_background.AddComponent<Button>();
                    image_background.transform.SetParent(panel_1.transform);
                    image_background.AddComponent<Image>();
                    image_background.GetComponent<Image>().sprite =
                        Resources.Load<Sprite>("SaveCanvas/main/list");
                    image_background.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    image_background.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    image_background.GetComponent<RectTransform>().sizeDelta = new Vector2(item_width,
                        item_height);
                    GameObject label_price = new GameObject();
                    label_price.name = "Label_price";
                    label_price.AddComponent<RectTransform>();
                    label_price.AddComponent<Text>();
                    label_price.transform.SetParent(panel_1.transform);
                    label_price.GetComponent<Text>().text =
                        GetThousandCommaText(part.price.ToString());
                    label_price.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
                    label_price.GetComponent<Text>().font =
                        Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                    label_price.GetComponent<Text>().fontSize = 11;
                    label_price.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -55);
                    label_price.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    label_price.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 26);
                    
                    GameObject button_trash = new GameObject();
                    button_trash.name = "Button_trash";
                    button_trash.AddComponent<RectTransform>();
                    button_trash.AddComponent<Button>();
                    button_trash.transform.SetParent(panel_1.transform);
                    button_trash.AddComponent<Image>();
                    button_trash.GetComponent<Image>().sprite =
                        Resources.Load<Sprite>("SaveCanvas/main/trashcan");
                    button_trash.GetComponent<Button>().targetGraphic =
                        button_trash.GetComponent<Image>();
                    button_trash.GetComponent<RectTransform>().SetParent(button_trash.transform);
                    button_trash.GetComponent<RectTransform>().anchoredPosition = new Vector2(64, 60);
                    button_trash.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    button_trash.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                    // Removing a part hides it and activates the first part in
                    // partController.Parts with the same category. It then drops the part from the
                    // wish list, refreshes the side list and rebuilds these pages.
                    button_trash.GetComponent<Button>().onClick.AddListener(() =>
                    {      
                        part.inactivatePart();
                        partController.Parts
                            .Find(item => item.partCategory == part.partCategory)
                            .activatePart();
                        WishListController.wishListPart.Remove(part);
                        WishListController.refresh();
                        remove_page();
                        load_tune();
                        Panel_script.GetComponent<ScrollSnapRect>().go();
                    });
                    
                    GameObject button_magnify = new GameObject();
                    button_magnify.name = "Button_magnify";
                    button_magnify.AddComponent<RectTransform>();
                    button_magnify.AddComponent<Button>();
                    button_magnify.transform.SetParent(panel_1.transform);
                    button_magnify.AddComponent<Image>();
                    button_magnify.GetComponent<Image>().sprite =
                        Resources.Load<Sprite>("SaveCanvas/main/magnify");
                    button_magnify.GetComponent<Button>().targetGraphic =
                        button_magnify.GetComponent<Image>();
                    button_magnify.GetComponent<RectTransform>().SetParent(button_magnify.transform);
                    button_magnify.GetComponent<RectTransform>().anchoredPosition = new Vector2(-64, 60);
                    button_magnify.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    button_magnify.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                    // Same removal as the trash button, but without rebuilding these pages.
                    button_magnify.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        part.inactivatePart();
                        partController.Parts
                            .Find(item => item.partCategory == part.partCategory)
                            .activatePart();
                        WishListController.wishListPart.Remove(part);
                        WishListController.refresh();
                    });
                }
            }

            // Started only after every page exists under Panel_scroll_snap.
            StartCoroutine(Panel_script.GetComponent<ScrollSnapRect>().go());
       
        }
        Load = true;
    }

    /// <summary>
    /// Only logs when user.Email is null. Otherwise it builds one JSON object with the slot name,
    /// car, suspension slider value and every wish-list part with its three colorable materials. It
    /// also adds each ColorPickerTester.PartMatList entry as the R, G and B of its _Color, and the
    /// position of each head part whose type is "part".
    /// </summary>
    public IEnumerator upload_save()
    {

        if (user.Email != null)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");
            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            js.AddField("email", user.Email);
            js.AddField("name", slotname);

            js.AddField("all_material", bottomRightPartCategoryPanel.all_material);
            js.AddField("car_name", user.CarName);
            js.AddField("materials", user.CarName);
            JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
            js.AddField("parts", arr);
            js.AddField("suspension", assetCotrollerCar.sliderValue);
            foreach (Part part in WishListController.wishListPart)
            {
                JSONObject js2 = new JSONObject(JSONObject.Type.ARRAY);
                js2.AddField("part_name", part.partName);
                js2.AddField("part_category", part.partCategory);
                js2.AddField("price", part.price);
                js2.AddField("material", part.material);
                Debug.Log(">>>>>>>>>>>>>>>Mat");
                Debug.Log(part.colorable1Mat);
                   Debug.Log(part.colorable2Mat);
                      Debug.Log(part.colorable3Mat);
                js2.AddField("colorable1Mat", part.colorable1Mat);
                js2.AddField("colorable2Mat", part.colorable2Mat);
                js2.AddField("colorable3Mat", part.colorable3Mat);
                arr.Add(js2);
            }
            JSONObject PartColors = new JSONObject(JSONObject.Type.ARRAY);
            js.AddField("PartColors", PartColors);
            foreach(PartColor part_color in ColorPickerTester.PartMatList)
            {
                JSONObject js3 = new JSONObject(JSONObject.Type.ARRAY);
                js3.AddField("name", part_color.name);
                js3.AddField("part_category", part_color.part_category);
                js3.AddField("R", part_color.mat.GetColor("_Color").r);
                js3.AddField("G", part_color.mat.GetColor("_Color").g);
                js3.AddField("B", part_color.mat.GetColor("_Color").b);
                PartColors.Add(js3);
            }

            JSONObject PartsPostion = new JSONObject(JSONObject.Type.ARRAY);
            js.AddField("partsPosition", PartsPostion);

            // savePosition is called before x, y and z are read, so fresh coordinates are sent for
            // each head part.
            foreach (Part part in partController.Parts.FindAll(item => item.head && item.partType == "part"))
            {
                part.savePosition();
                JSONObject js4 = new JSONObject(JSONObject.Type.ARRAY);
                js4.AddField("part_name", part.partAsset.name);
                js4.AddField("part_category", part.partCategory);
                js4.AddField("part_type", part.partType);
                js4.AddField("x", part.x);
                js4.AddField("y", part.y);
                js4.AddField("z", part.z);
                PartsPostion.Add(js4);
            }

            // The body is the serialized JSON encoded as UTF-8; passing post data makes WWW send a
            // POST with the given Content-Type header.
            var formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            using WWW form = new WWW(new GlobalProperty().urlUser + "/save/upload_save", formData, postHeader);
            // Suspends the coroutine until the request completes.
            yield return form;

            // A null error means success, after which the My Page tune list is reloaded; failures
            // are only logged.
            if (form.error == null)
            {
                StartCoroutine(MypageCanvas.load_tune());
            }
            else
            {
                Debug.Log(form.error);
            }
        }
        else
        {
            Debug.Log("id없음");
        }
    }

    /// <summary>
    /// Sends the user's email as both contact_email and email, along with the nearest flag, the car
    /// and each wish-list part's name, category, price and material. It does nothing when
    /// user.Email is null.
    /// </summary>
    public IEnumerator upload_buy()
    {
        if (user.Email != null)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");
            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            js.AddField("contact_email", user.Email);
            js.AddField("email", user.Email);
            js.AddField("nearest", nearest_checked);

            js.AddField("all_material", bottomRightPartCategoryPanel.all_material);
            js.AddField("car_name", user.CarName);
            JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
            js.AddField("parts", arr);
            foreach (Part part in WishListController.wishListPart)
            {
                JSONObject js2 = new JSONObject(JSONObject.Type.ARRAY);
                js2.AddField("part_name", part.partName);
                js2.AddField("part_category", part.partCategory);
                js2.AddField("price", part.price);
                js2.AddField("material", part.material);
                arr.Add(js2);
            }

            var formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            using WWW form = new WWW(new GlobalProperty().urlUser + "/buy/upload_buy", formData, postHeader);
            yield return form;

            if (form.error == null)
            {
                StartCoroutine(MypageCanvas.load_tune());
                Debug.Log(form.text);
            }
            else
            {
                Debug.Log(form.error);
            }
        }
    }
    /// <summary>
    /// Formats an integer string with thousands separators, so "1234567" becomes "1,234,567" and
    /// zero becomes "0"; non-numeric input makes int.Parse throw.
    /// </summary>
    public static string GetThousandCommaText(string data)
    {
        return string.Format("{0:#,##0}", int.Parse(data));
    }
}
