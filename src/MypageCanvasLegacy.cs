/*
 * Drives a sliding my-page panel. It sizes its parts from the screen resolution, switches among
 * the main, save-data and FAQ panels, and lists saved tunes fetched from a server. Start sizes
 * everything once; after that, Update slides the panel between startPos and endPos whenever
 * toggle_canvas or a click outside the panel clears stop. The In flag, set by CursorIn and
 * CursorOut, decides whether a click counts as outside. load_tune posts the user id and rebuilds
 * one item per saved tune under Vetical_savedata. Each item's buttons either load that tune
 * through newUIscript or delete it with remove_tune_post, which then reloads the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MypageCanvas : MonoBehaviour
{
    /// <summary>
    /// The size methods read these arrays by index, so staticUI, mainUI and saveUI each need at
    /// least 5 entries.
    /// </summary>
    public RectTransform[] staticUI;
    public RectTransform[] mainUI;
    public RectTransform[] saveUI;
    public bl_CameraOrbit CameraHandler;
    /// <summary>
    /// True while the cursor is over the panel. Clicked and the mouse check in Update act only
    /// while it is false.
    /// </summary>
    public bool In;
    public Transform OtherPanel;
    /// <summary>
    /// 크기 체크
    /// </summary>
    Vector2 resolution = new Vector2(Screen.width, Screen.height);
    /// <summary>
    /// UIscript is used only to call initial when a saved tune is loaded; the rest of the load
    /// state is on newUIscript's static members.
    /// </summary>
    public newUIscript UIscript;
    public Transform Panel_savedata,Vetical_savedata,Panel_main,Panel_faq,Panel_static;
    public GameObject panel;
    public void CursorOut()
    {
        In = false;
        Debug.Log("out");
    }

    public void CursorIn()
    {
        In = true;
        Debug.Log("in");
    }

    public void Clicked()
    {
        Debug.Log("clicked");
        if (!In)
        {
            toggle_canvas();
        }
    }
    // parameters to toggle canvas
    private Vector3 startPos, endPos;
    /// <summary>
    /// currentLerpdistance is the panel's place between startPos (0) and endPos (1).
    /// </summary>
    private float currentLerpdistance, currentLerpTime;
    float distance = 300;
    float go = 1;
    float lerpTime = 5;
    /// <summary>
    /// show and hide give the slide direction, and stop halts the slide. hide starts true, so the
    /// first toggle opens the panel.
    /// </summary>
    public bool show;
    public bool hide = true;
    bool stop = true;
    float _timer = 0.00001f;

    void Start()
    {
        // The request starts first. The coroutine runs up to its first yield, and the layout below
        // is then set in the same call.
        StartCoroutine(load_tune());
        // setup
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y);
        // resolution is read from Screen when the component is created. On a 1920 by 1080 screen
        // the panel is 720 by 1080 and centered at (-720, 540), and endPos lies 720 further right,
        // at (0, 540).
        panel.GetComponent<RectTransform>().position = new Vector2(-resolution.x / 8 * 3, resolution.y / 2);
        Panel_static.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y);
        Panel_static.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.3f);
        Panel_static.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -resolution.y * 0.3f / 2);
        // startPos is taken after the panel is moved, so lerp value 0 is this start position.
        startPos = panel.transform.position;
        endPos = panel.transform.position + Vector3.right * resolution.x / 8 * 3;
        // The profile picture staticUI[4] must already have its size, since staticSetUiSize scales
        // the other static parts from its width.
        staticSetUiSize();
        mainSetUiSize();
        saveDataSetUiSize();
        // Start with the main panel shown and the save and FAQ panels hidden.
        show_main();
    }

    public void staticSetUiSize()
    {
        {
            // profile

            RectTransform profile_pic = staticUI[4];
            // Each top button keeps its aspect ratio: its width becomes a fraction of the profile
            // width, and its height scales by the same factor. With a 200-wide profile and a 100
            // by 50 staticUI[3], scaleTop is 0.4, giving 40 by 20 at (-20, -10).
            float widthPPic = Mathf.Abs(profile_pic.rect.width);
            // top back
            float widthTop = staticUI[3].rect.width;
            float heightTop = staticUI[3].rect.height;
            float scaleTop = Mathf.Abs((widthPPic * 0.2f) / widthTop);
            staticUI[3].sizeDelta = new Vector2(widthPPic * 0.2f, heightTop * scaleTop);
            staticUI[3].anchoredPosition = new Vector2(-widthPPic * 0.2f / 2, -heightTop * scaleTop / 2);
            // top save
            widthTop = staticUI[2].rect.width;
            heightTop = staticUI[2].rect.height;
            scaleTop = Mathf.Abs((widthPPic * 0.2f) / widthTop);
            staticUI[2].sizeDelta = new Vector2(widthPPic * 0.2f, heightTop * scaleTop);
            // staticUI[2] mirrors staticUI[3] to the right, at (20, -10) in the same example.
            staticUI[2].anchoredPosition = new Vector2(widthPPic * 0.2f / 2, -heightTop * scaleTop / 2);
            // top main
            {
                widthTop = staticUI[1].rect.width;
                heightTop = staticUI[1].rect.height;
                // staticUI[1] is twice as wide, 0.4 of the profile width, and is shifted right by
                // half its width with no vertical offset.
                scaleTop = Mathf.Abs((widthPPic * 0.4f) / widthTop);
                staticUI[1].sizeDelta = new Vector2(widthPPic * 0.4f, heightTop * scaleTop);
                staticUI[1].anchoredPosition = new Vector2(widthPPic * 0.4f / 2, 0);
            }
            {
                widthTop = staticUI[0].rect.width;
                heightTop = staticUI[0].rect.height;
                scaleTop = Mathf.Abs((widthPPic * 0.2f) / widthTop);
                Debug.Log(widthTop + ":" + heightTop + ":" + scaleTop);
                staticUI[0].sizeDelta = new Vector2(widthPPic * 0.2f, heightTop * scaleTop);
                // staticUI[0] is shifted left by its width divided by 1.5, so a 40-wide button is
                // centered at x -26.67.
                staticUI[0].anchoredPosition = new Vector2(-widthPPic * 0.2f / 1.5f, 0);
            }
        }
    }


    public void mainSetUiSize()
    {
        // mainUI[0] fills 70 percent of the screen height and is raised by half that height.
        mainUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        mainUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        float x = Mathf.Abs(resolution.x / 8 * 3);

        Debug.Log("X:" + x);
        // Four square buttons, each 0.4 of the panel width, form a 2 by 2 grid around the anchor.
        // With a 720 panel they are 288 square at ±144: mainUI[1] top left, [2] bottom left, [3]
        // top right, [4] bottom right.
        float widthButTop = x * 0.4f;
        float heightButTop = widthButTop;
        mainUI[4].sizeDelta = new Vector2(widthButTop, heightButTop);
        mainUI[4].anchoredPosition = new Vector2(widthButTop / 2, -widthButTop / 2);

        mainUI[3].sizeDelta = new Vector2(widthButTop, heightButTop);
        mainUI[3].anchoredPosition = new Vector2(widthButTop / 2, widthButTop / 2);


        mainUI[2].sizeDelta = new Vector2(widthButTop, heightButTop);
        mainUI[2].anchoredPosition = new Vector2(-widthButTop / 2, -widthButTop / 2);

        mainUI[1].sizeDelta = new Vector2(widthButTop, heightButTop);
        mainUI[1].anchoredPosition = new Vector2(-widthButTop / 2, widthButTop / 2);
    }
    public void saveDataSetUiSize()
    {
        // scale grows with screen height relative to 600, so 1080 gives 1.8. It is applied to
        // saveUI[4], which holds the saved tune list with its fixed 230-wide items.
        float scale = resolution.y / 600.0f;
        Debug.Log("scale:" + scale);

        saveUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        saveUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        // saveUI[3] and [4] take 90 percent of the 70 percent area, which is 680.4 high on a 1080
        // screen.
        saveUI[3].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f * 0.9f);
        saveUI[3].anchoredPosition = new Vector2(0, resolution.y * 0.7f * 0.9f / 2);
        saveUI[4].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f * 0.9f);
        saveUI[4].anchoredPosition = new Vector2(0, resolution.y * 0.7f * 0.9f / 2);
        saveUI[4].localScale = new Vector2(scale, scale);

    }
    public void show_savedata()
    {
        // Each show method activates one of the three content panels and hides the other two;
        // Panel_static is not touched.
        Panel_faq.gameObject.SetActive(false);
        Panel_main.gameObject.SetActive(false);
        Panel_savedata.gameObject.SetActive(true);
    }
    public void show_faq()
    {
        Panel_faq.gameObject.SetActive(true);
        Panel_main.gameObject.SetActive(false);
        Panel_savedata.gameObject.SetActive(false);
    }
    public void show_main()
    {
        Panel_faq.gameObject.SetActive(false);
        Panel_main.gameObject.SetActive(true);
        Panel_savedata.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips the direction and restarts the slide without resetting currentLerpdistance, so a
    /// toggle mid-slide reverses from where the panel is.
    /// </summary>
    public void toggle_canvas()
    {
        stop = false;
        if (show)
        {
            _timer = 0.0f;
            show = false;
            hide = true;
        }
        else if (hide)
        {
            _timer = 0.0f;
            hide = false;
            show = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // A left click outside the panel always starts hiding. If the panel is already closed, the
        // hide step clamps at 0 at once and calls show_main again.
        if (Input.GetMouseButtonDown(0))
        {
            if (!In)
            {
                stop = false;
            _timer = 0.0f;
            show = false;
            hide = true;
            }
        }
        if (!stop)
        {
            if (show)
            {
                // At a speed of 4 per second, a full slide takes 0.25 seconds.
                currentLerpdistance += Time.deltaTime * 4;
                if (currentLerpdistance >= 1.0f)
                {
                    currentLerpdistance = 1.0f;
                    stop = true;
                }
                panel.transform.position = Vector3.Lerp(startPos, endPos, currentLerpdistance);
            }
            if (hide)
            {
                currentLerpdistance -= Time.deltaTime * 4;
                if (currentLerpdistance <= 0.0f)
                {
                    // Once fully closed, the main panel is restored, so the next opening shows it.
                    show_main();
                    currentLerpdistance = 0.0f;
                    stop = true;
                }
                panel.transform.position = Vector3.Lerp(startPos, endPos, currentLerpdistance);
            }
        }
    }

    public IEnumerator load_tune()
    {
        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "application/json");
        // Posts the user's id as a JSON body and waits for the reply; on error the old list stays
        // as it is.
        JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
        js.AddField("id", newUIscript.id);
        byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
        WWW form = new WWW("http://203.0.113.10:9000/save/load_save", formData, postHeader);
        yield return form;
        if (form.error != null)
        {
            Debug.Log(form.error);
            yield break;
        }
        JSONObject j = new JSONObject(form.text);
        // The old items are destroyed before the new ones are built. Destroy takes effect at the
        // end of the frame.
        foreach (Transform go in Vetical_savedata)
            Destroy(go.gameObject);

        // Each element of the reply array must hold _id, car_name, name, date, parts and
        // total_price. Each element becomes one 230 by 172 item named Item_ plus its car name.
        for (int i = 0; i < j.Count; ++i)
        {
            // _id and carname are declared inside the loop, so each item's button handlers get
            // their own values.
            string _id = j[i]["_id"].str;
            GameObject go = new GameObject();
            go.name = "Item_" + j[i]["car_name"].str;
            go.AddComponent<RectTransform>();
            go.transform.SetParent(Vetical_savedata);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(230, 172);
            go.AddComponent<Image>();
            // The item's own image is fully transparent; only its children are seen.
            go.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            GameObject img_top = new GameObject();
            img_top.name = "Image_top";
            img_top.AddComponent<RectTransform>();
            img_top.AddComponent<Button>();
            img_top.transform.SetParent(go.transform);
            img_top.AddComponent<Image>();
            img_top.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/slotname");
            img_top.GetComponent<Image>().color = new Color32(255, 255, 255, 165);
            // Child positions are relative to the item's center. The 26.4-high top strip centered
            // at 72.8 covers y 59.6 to 86, and the 145-high background at -13 covers -85.5 to
            // 59.5; together they fill the 172-high item.
            img_top.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 172 / 2 - 26.4f / 2);
            img_top.GetComponent<RectTransform>().sizeDelta = new Vector2(230, 26.4f);

            GameObject img_background = new GameObject();
            img_background.name = "Image_background";
            img_background.AddComponent<RectTransform>();
            img_background.AddComponent<Button>();
            img_background.transform.SetParent(go.transform);
            img_background.AddComponent<Image>();

            img_background.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/item");
            img_background.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -13);
            img_background.GetComponent<RectTransform>().sizeDelta = new Vector2(230, 145);

            GameObject img_savename = new GameObject();
            img_savename.name = "Text_name";
            img_savename.AddComponent<RectTransform>();
            img_savename.AddComponent<Text>();

            img_savename.transform.SetParent(go.transform);
            img_savename.GetComponent<Text>().text = j[i]["name"].str;
            img_savename.GetComponent<Text>().font = Resources.Load<Font>("Font/NanumBarunGothicBold");
            img_savename.GetComponent<Text>().fontSize = 15;

            img_savename.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            img_savename.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(-53.1f, 73);
            img_savename.GetComponent<RectTransform>().sizeDelta =
                new Vector2(106.1f, 26.4f);

            GameObject img_date = new GameObject();
            img_date.name = "Text_date";
            img_date.AddComponent<RectTransform>();
            img_date.AddComponent<Text>();

            img_date.transform.SetParent(go.transform);
            img_date.GetComponent<Text>().text = j[i]["date"].str;
            img_date.GetComponent<Text>().font = Resources.Load<Font>("Font/NanumBarunGothicBold");
            img_date.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            img_date.GetComponent<Text>().fontSize = 15;
            img_date.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(67.7f, 73);
            img_date.GetComponent<RectTransform>().sizeDelta =
                new Vector2(76.7f, 26.4f);

            GameObject txt_count = new GameObject();
            txt_count.name = "Text_Count";
            txt_count.AddComponent<RectTransform>();
            txt_count.AddComponent<Text>();

            txt_count.transform.SetParent(go.transform);
            // The count label is built from the number of entries in parts.
            txt_count.GetComponent<Text>().text = "총 " + j[i]["parts"].Count + "개 부품";
            txt_count.GetComponent<Text>().font = Resources.Load<Font>("Font/NanumBarunGothic");
            txt_count.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
            txt_count.GetComponent<Text>().fontSize = 15;
            txt_count.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(-49.7f, 39.3f);
            txt_count.GetComponent<RectTransform>().sizeDelta =
                new Vector2(75.9f, 30);

            GameObject txt_totalprice = new GameObject();
            txt_totalprice.name = "Text_TotalPrice";
            txt_totalprice.AddComponent<RectTransform>();
            txt_totalprice.AddComponent<Text>();
            txt_totalprice.transform.SetParent(go.transform);
            // total_price is taken in the node's text form, so it must be a plain integer for
            // GetThousandCommaText.
            txt_totalprice.GetComponent<Text>().text = GetThousandCommaText(j[i]["total_price"].ToString());
            txt_totalprice.GetComponent<Text>().font = Resources.Load<Font>("Font/NanumBarunGothic");
            txt_totalprice.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
            txt_totalprice.GetComponent<Text>().fontSize = 15;
            txt_totalprice.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(67.7f, 41);
            txt_totalprice.GetComponent<RectTransform>().sizeDelta =
                new Vector2(76.7f, 26.4f);

            GameObject txt_part = new GameObject();
            txt_part.name = "Text_Parts";
            txt_part.AddComponent<RectTransform>();
            txt_part.AddComponent<Text>();

            txt_part.transform.SetParent(go.transform);
            string txt = string.Empty;
            for (int j_part = 0; j_part < j[i]["parts"].Count; ++j_part)
            {
                // Each line shows the second _-separated piece of part_name and the formatted
                // price; for example, a_b_c with price 15000 gives b:15,000.
                txt += j[i]["parts"][j_part]["part_name"].str.Split('_')[1] + ":" + GetThousandCommaText(j[i]["parts"][j_part]["price"].str) + "\n";
            }
            txt_part.GetComponent<Text>().text = txt;
            txt_part.GetComponent<Text>().font = Resources.Load<Font>("Font/NanumBarunGothic");

            txt_part.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
            txt_part.GetComponent<Text>().fontSize = 15;
            txt_part.AddComponent<ContentSizeFitter>();
            // The ContentSizeFitter makes the height follow the text, while the width is fixed at
            // 205.
            txt_part.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            txt_part.GetComponent<RectTransform>().sizeDelta = new Vector2(205, 0);
            txt_part.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                0, -(txt_part.GetComponent<RectTransform>().rect.height) - 5);

            GameObject btn_load = new GameObject();
            btn_load.name = "Button_load";
            btn_load.AddComponent<RectTransform>();
            btn_load.AddComponent<Button>();
            btn_load.transform.SetParent(go.transform);
            btn_load.AddComponent<Image>();
            btn_load.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/load");
            btn_load.GetComponent<Button>().targetGraphic = btn_load.GetComponent<Image>();
            btn_load.GetComponent<RectTransform>().SetParent(go.transform);
            // The load and remove buttons are 95 by 20 and sit side by side at x -55 and 55 on the
            // bottom row.
            btn_load.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55, -65);
            btn_load.GetComponent<RectTransform>().sizeDelta = new Vector2(95, 20);

            string carname = j[i]["car_name"].str;
            btn_load.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Reloading the same car only sets LoadAssetbundle_again. Loading a different car
                // first destroys the tuning object, unloads the bundle while keeping objects
                // already loaded from it, clears the parts list, and then sets
                // Loadotherassetbundle.
                if (newUIscript.car_name == carname)
                    {newUIscript.LoadAssetbundle_again = true;

                    }
                    else
                    {
                        Destroy(newUIscript.tunning_assetbundle);
                        newUIscript.assetbundle.Unload(false);
                        newUIscript.parts.Clear();
                        newUIscript.Loadotherassetbundle = true;
                    }
                // Either way, the scene, save id and car name are set next, car_data_created is
                // reset, and initial and show_main_canvas run.
                newUIscript.scene = "load_scene";
                newUIscript._id = _id;
                newUIscript.car_name = carname;
                newUIscript.car_data_created = false;
                Debug.Log(newUIscript.car_name);
                UIscript.initial();

                newUIscript.show_main_canvas();
            });

            GameObject btn_remove = new GameObject();
            btn_remove.name = "Button_remove";
            btn_remove.AddComponent<RectTransform>();
            btn_remove.AddComponent<Button>();
            btn_remove.transform.SetParent(go.transform);
            btn_remove.AddComponent<Image>();
            btn_remove.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/remove");
            btn_remove.GetComponent<Button>().targetGraphic = btn_remove.GetComponent<Image>();
            btn_remove.GetComponent<RectTransform>().SetParent(go.transform);
            btn_remove.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -65);
            btn_remove.GetComponent<RectTransform>().sizeDelta = new Vector2(95, 20);
            btn_remove.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Each remove button posts its own item's _id.
                StartCoroutine(remove_tune_post(_id));
            });
        }
    }

    public IEnumerator remove_tune_post(string _id)
    {
        // Nothing is sent when newUIscript.id is null. Otherwise the save's _id is posted, and the
        // list is reloaded once the reply arrives, before any error is logged.
        if (newUIscript.id != null)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");
            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            js.AddField("_id", _id);
            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            WWW form = new WWW("http://203.0.113.10:9000/remove_save", formData, postHeader);
            yield return form;
            StartCoroutine(load_tune());

            if (form.error != null)
                Debug.Log(form.error);
        }
    }



    public string GetThousandCommaText(string data)
    {
        // Parses the text as an int and adds group separators: 1234567 gives 1,234,567 and 0 stays
        // 0. Text that is not an integer, such as 12.5, throws FormatException.
        return string.Format("{0:#,##0}", int.Parse(data));
    }
}
