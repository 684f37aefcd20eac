/*
 * Drives a slide-in profile panel. Update waits until scene.Level exceeds 3, then runs instantiate
 * once, which sizes the panel and its sub-panels from the screen size, records the hidden and
 * shown positions, and starts the profile and save-list coroutines. toggle_canvas and outside
 * clicks set the show, hide and stop flags, and Update then eases currentLerpdistance between 0
 * and 1 to move the panel. load_tune posts the user's email to the server and rebuilds the save
 * list as generated UI entries, each with load and remove buttons for one save. Removing posts the
 * id and then reloads the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


public class MyPageCanvas : basicCanvas
{
    public assetCotrollerCar AssetCotrollerCar;
    public Text ProfileText;
    public RectTransform[] staticUI;
    public RectTransform[] mainUI;
    public RectTransform[] saveUI;
    public RectTransform[] faqUI;
    public bl_CameraOrbit CameraHandler;
    /// <summary>
    /// True while the pointer is over the panel, kept current by CursorIn and CursorOut; Clicked
    /// and Update's click check only act when it is false.
    /// </summary>
    public bool In;
    public Transform OtherPanel;
    public newUIscript UIscript;
    public Transform Panel_savedata;
    public Transform Vetical_savedata;
    public Transform Panel_main;
    public Transform Panel_faq;
    public Transform Panel_static;
    public GameObject panel;
    private float distance = 300f;
    private Vector3 startPos;
    private Vector3 endPos;
    /// <summary>
    /// Slide progress from 0 (at startPos, hidden) to 1 (at endPos, shown); Update clamps it to
    /// that range and stops there.
    /// </summary>
    private float currentLerpdistance = 0f;
    float go = 1.0f;
    float lerpTime = 5f;
    float currentLerpTime = 0;
    /// <summary>
    /// show and hide pick the slide direction, and toggle_canvas keeps at most one of them true;
    /// the panel starts hidden with hide set.
    /// </summary>
    public bool show;
    public bool hide = true;
    /// <summary>
    /// While true, Update skips the animation; toggle_canvas and outside clicks clear it, and
    /// reaching either end sets it again.
    /// </summary>
    bool stop = true;
    float _timer = 0.00001f;
    /// <summary>
    /// Screen size read once when the component is created; every layout size below is computed
    /// from it, so a later screen resize is not picked up.
    /// </summary>
    private Vector2 resolution = new Vector2(Screen.width, Screen.height);
    /// <summary>
    /// Lets Update call instantiate only on the first frame where scene.Level exceeds 3.
    /// </summary>
    private bool Notinstantiated = true;
    /// <summary>
    /// The basicCanvas work coroutine ends at once here; this canvas does its setup in instantiate
    /// and its animation in Update.
    /// </summary>
    public override IEnumerator doWork()
    {
        yield break;
    }

    public void CursorOut()
    {
        In = false;
    }

    public void CursorIn()
    {
        In = true;
    }

    /// <summary>
    /// Toggles only while In is false, so clicks made over the panel do not toggle it through this
    /// path.
    /// </summary>
    public void Clicked()
    {
        Debug.Log("clicked");
        if (!In)
        {
            toggle_canvas();
        }
    }

    /// <summary>
    /// Sizes the panel as 3/8 of the screen width by the full height and places it that far to the
    /// left. For 1920×1080 that is 720×1080 at (-720, 540), and endPos becomes (0, 540), so showing
    /// slides it one panel width to the right.
    /// </summary>
    public  void instantiate() //시작
    {
        // Both coroutines run alongside the layout code below; load_tune keeps waiting until
        // user.Email is set before it posts.
        StartCoroutine(setProfile());
        StartCoroutine(load_tune());
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3 , resolution.y );
        panel.GetComponent<RectTransform>().position = new Vector2(-resolution.x / 8 * 3, resolution.y/2);
        Panel_static.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y);
        Panel_static.GetComponent<RectTransform>().sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.3f);
        // The static strip is 30% of the screen height and is shifted down by half of that, e.g.
        // 324 high at y -162 on a 1080-pixel screen.
        Panel_static.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 
            -resolution.y * 0.3f /2);
        startPos = panel.transform.position;
        endPos = panel.transform.position + Vector3.right * resolution.x / 8 * 3;

        // These run after the panel sizes above are assigned, because staticSetUiSize measures the
        // current rect of staticUI[4]. show_main makes the main page the visible one at start.
        staticSetUiSize();
        mainSetUiSize();
        saveDataSetUiSize();
        show_main();
        faqSetUiSize();
    }

    /// <summary>
    /// Fits staticUI[0..3] to fractions of staticUI[4]'s width while keeping each one's aspect
    /// ratio: alpha is the target width over the current width, and the height is multiplied by it.
    /// With a 720-wide strip and staticUI[3] at 200×100, alpha is 144/200 = 0.72, giving 144×72
    /// anchored at (-72, -36).
    /// </summary>
    public void staticSetUiSize()
    {
        var stc = staticUI[4]; //Panel_stc
        var stc_width = Math.Abs(stc.rect.width);


        var alpha = Math.Abs((stc_width * 0.2f) / staticUI[3].rect.width);
        var height = staticUI[3].rect.height;
        staticUI[3].sizeDelta = new Vector2(stc_width *0.2f , height * alpha);
        staticUI[3].anchoredPosition = new Vector2(-stc_width * 0.2f / 2, -height * alpha / 2);

        alpha = Math.Abs((stc_width * 0.2f) / staticUI[2].rect.width);
        height = staticUI[2].rect.height;
        staticUI[2].sizeDelta = new Vector2(stc_width * 0.2f, height * alpha);
        staticUI[2].anchoredPosition = new Vector2(+stc_width * 0.2f / 2, -height * alpha / 2);

        // staticUI[1] takes 40% of the strip width, keeps its height ratio, stays vertically on
        // its anchor, and is shifted right by half its own width.
        alpha = Math.Abs((stc_width * 0.4f) / staticUI[1].rect.width);
        staticUI[1].sizeDelta = new Vector2(stc_width * 0.4f, staticUI[1].rect.height * alpha);
        staticUI[1].anchoredPosition = new Vector2(+stc_width * 0.4f / 2, 0);

        // staticUI[0] becomes a square whose side is its current height times alpha. At 100×80
        // with a 720-wide strip, alpha is 1.44, so the side is 115.2 and it sits 115.2 left of its
        // anchor.
        alpha = Math.Abs((stc_width * 0.2f) / staticUI[0].rect.width);
        height = staticUI[0].rect.height;
        staticUI[0].sizeDelta = new Vector2(height * alpha, height * alpha);
        staticUI[0].anchoredPosition = new Vector2(-height * alpha, 0);
    }

    /// <summary>
    /// The main page fills the top 70% of the screen at panel width. The tiles mainUI[1..4] are
    /// squares 40% of the panel width, placed in a 2×2 grid by offsetting each by half its size in
    /// ±x and ±y. On 1920×1080 the panel is 720 wide, the tiles are 288 and mainUI[3] sits at (144,
    /// 144); mainUI[6] and mainUI[5] become 72 and 144 squares.
    /// </summary>
    public void mainSetUiSize()
    {
        mainUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        mainUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        var pl_width = Math.Abs(resolution.x / 8 * 3);
        var Item_Width = pl_width * 0.4f;
        var ui_width = pl_width * 0.1f;
        var Item_Height = Item_Width;
        mainUI[6].sizeDelta = new Vector2(ui_width, ui_width);
        mainUI[6].anchoredPosition = new Vector2(ui_width / 2, -ui_width/2);
        mainUI[5].sizeDelta = new Vector2(ui_width*2, ui_width *2);
        mainUI[5].anchoredPosition = new Vector2(-ui_width, -ui_width);
        mainUI[4].sizeDelta = new Vector2(Item_Width, Item_Height);
        mainUI[4].anchoredPosition = new Vector2(Item_Width /2, -Item_Height/ 2);
        mainUI[3].sizeDelta = new Vector2(Item_Width, Item_Height);
        mainUI[3].anchoredPosition = new Vector2(Item_Width / 2, Item_Height / 2);
        mainUI[2].sizeDelta = new Vector2(Item_Width, Item_Height);
        mainUI[2].anchoredPosition = new Vector2(-Item_Width / 2, -Item_Height / 2);
        mainUI[1].sizeDelta = new Vector2(Item_Width, Item_Height);
        mainUI[1].anchoredPosition = new Vector2(-Item_Width / 2, Item_Height / 2);

    }
    /// <summary>
    /// Uses the same top-70% area as the main page, plus two square controls 10% and 20% of the
    /// panel width, placed like mainUI[6] and mainUI[5].
    /// </summary>
    public void faqSetUiSize()
    {

        faqUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        faqUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        var pl_width = Math.Abs(resolution.x / 8 * 3);
        var ui_width = pl_width * 0.1f;
        faqUI[1].sizeDelta = new Vector2(ui_width, ui_width);
        faqUI[1].anchoredPosition = new Vector2(ui_width / 2, -ui_width / 2);
        faqUI[2].sizeDelta = new Vector2(ui_width * 2, ui_width * 2);
        faqUI[2].anchoredPosition = new Vector2(-ui_width, -ui_width);
    }



    /// <summary>
    /// scale maps a 600-pixel reference height to the screen, so 1080 gives 1.8. saveUI[3] and
    /// saveUI[4] take 90% of the 70% area, which is 680.4 high on a 1080 screen, and saveUI[4] is
    /// also scaled by that factor.
    /// </summary>
    public void saveDataSetUiSize()
    {
        var scale = resolution.y / 600.0f;
        saveUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        saveUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        saveUI[3].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f * 0.9f);
        saveUI[3].anchoredPosition = new Vector2(0, resolution.y * 0.7f * 0.9f / 2);
        saveUI[4].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f * 0.9f);
        saveUI[4].anchoredPosition = new Vector2(0, resolution.y * 0.7f * 0.9f / 2);
        saveUI[4].localScale = new Vector2(scale, scale);
    }

    /// <summary>
    /// Shows the user's name under a label line, then downloads the profile picture. It uses a
    /// fixed default image when ProfileImgUrl is exactly the empty string and the user's own
    /// address otherwise. LoadImageIntoTexture resizes the 4×4 placeholder to the downloaded image
    /// before it is shown in staticUI[0]'s RawImage.
    /// </summary>
    IEnumerator setProfile()
    {
        ProfileText.text = "아이디\n" + user.Name;
        if (user.ProfileImgUrl == string.Empty)
        {
            Texture2D tex;
            tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            using (WWW www = new WWW("https://www.revenueriver.co/hs-fs/hub/177047/file-2110622193-png/user_profile_img.png"))
            {
                // Suspends the coroutine until the download completes.
                yield return www;
                www.LoadImageIntoTexture(tex);

                staticUI[0].GetComponent<RawImage>().texture = tex;
            }
            
        }
        else
        {
            Texture2D tex;
            tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            using (WWW www = new WWW(user.ProfileImgUrl))
            {
                yield return www;
                www.LoadImageIntoTexture(tex);

                staticUI[0].GetComponent<RawImage>().texture = tex;
            }
        }

    }

    /// <summary>
    /// Each of the three show_ methods leaves exactly one content panel active; Panel_static is
    /// left as it is.
    /// </summary>
    public void show_savedata() {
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
    /// Reverses the current direction and clears stop, so Update resumes from the current
    /// currentLerpdistance; toggling mid-slide therefore turns back from where the panel is. If
    /// neither flag were set, only stop would be cleared.
    /// </summary>
    public  void toggle_canvas()
    {
        stop = false;
        if (show) {
            _timer = 0f;
            show = false;
            hide = true;
        }
        else if (hide) {
            _timer = 0f;
            hide = false;
            show = true;
        }
    }

    void Update()
    {
        // instantiate is deferred until the scene passes level 3 and is then guarded so it runs
        // once.
        if (scene.Level > 3 && Notinstantiated)
        {
            instantiate();
            Notinstantiated = false;
        }
        // A left press anywhere while the pointer is outside the panel forces the hide direction,
        // even in the middle of showing.
        if (Input.GetMouseButtonDown(0) && In == false)
        {
            stop = false;
            _timer = 0f;
            show = false;
            hide = true;

        }
        if (!stop)
        {
            if (show)
            {
                // Progress rises by 4 per second, so a full slide takes 0.25 s, about 15 frames at
                // 60 fps.
                currentLerpdistance += Time.deltaTime * 4f;

                if (currentLerpdistance >= 1f)
                {

                    // Clamping to 1 puts the panel exactly on endPos, and stopping ends the
                    // animation until the next toggle.
                    currentLerpdistance = 1f;
                    stop = true;

                }

                panel.transform.position = Vector3.Lerp(startPos,
                    endPos
                , currentLerpdistance);

            }

            if (hide)
            {
                currentLerpdistance -= Time.deltaTime * 4f;

                if (currentLerpdistance <= 0f)
                {
                    // Once the panel is fully hidden, the content resets to the main page, so the
                    // next opening starts there.
                    show_main();
                    currentLerpdistance = 0f;
                    stop = true;
                }

                panel.transform.position = Vector3.Lerp(startPos,
                    endPos
                , currentLerpdistance);

            }
        }

    }

    /// <summary>
    /// Sizes the save list for Count entries. The list content is 300 units tall per entry, and
    /// saveUI[4] is scaled by screen height / 600 and moved down by half its scaled height. For
    /// Count 3 on a 1080 screen, the content is 300×900, the scale is 1.8 and the anchored y is
    /// -810.
    /// </summary>
    public void resizeVetical_savedata(int Count)
    {
        var magn = resolution.y / 600;
        saveUI[0].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f);
        saveUI[0].anchoredPosition = new Vector2(0, resolution.y * 0.7f / 2);
        saveUI[3].sizeDelta = new Vector2(  resolution.x / 8 * 3 , resolution.y * 0.7f * 0.9f);
        saveUI[4].sizeDelta = new Vector2(resolution.x / 8 * 3, resolution.y * 0.7f * 0.9f);
        saveUI[4].anchoredPosition = new Vector2(0, -resolution.y * 0.7f  * 0.9f/ 2);
        saveUI[4].localScale = new Vector2(magn, magn);
        Vetical_savedata.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300 * Count);
        saveUI[4].anchoredPosition = new Vector2(0, -300* Count*resolution.y/600 / 2);

    }

    /// <summary>
    /// Waits for the user's email and posts it as JSON to the save-list endpoint. On success it
    /// replaces every child of Vetical_savedata with one generated entry per element of the
    /// response array. On a request error it logs and leaves the old list in place.
    /// </summary>
    public IEnumerator load_tune()
    {
        // Polls once per frame until another component fills in the email.
        while (user.Email == null)
        {
            yield return null;
        }

        if (user.Email != null)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");
            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            js.AddField("email", user.Email);
            // The body is the JSON object {"email": ...} encoded as UTF-8, matching the
            // Content-Type header.
            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            using WWW form = new WWW(GlobalProperty.urlUser + "/save/load_save", formData, postHeader);
            yield return form;
            if (form.error != null)
            {
                Debug.Log(form.error);
                yield break;
            }
            // The response is read as an array of saves, each with _id, car_name, name, date,
            // total_price and a parts array of part_name and price.
            var j = new JSONObject(form.text);

            // Old entries are destroyed before rebuilding so that a reload does not duplicate
            // them.
            foreach (Transform item in Vetical_savedata)
            {
                Destroy(item.gameObject);
            }

            for(int i=0; i< j.Count; i++)
            {
                // Per-iteration copies: the click delegates below capture these locals, so each
                // button keeps its own save rather than the shared loop index.
                int number = i;
               JSONObject data = j[i];
                string id = j[i]["_id"].str;
               // The entry root is a 230×172 rect with a fully transparent Image; its children are
               // laid out in fixed units relative to it.
               GameObject item = new GameObject();
                item.name = "Item_"+ j[i]["car_name"].str;
                item.AddComponent<RectTransform>();
                item.transform.SetParent(Vetical_savedata);
                item.GetComponent<RectTransform>().sizeDelta = new Vector2(230f, 172f);
                item.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                item.AddComponent<Image>();
                item.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

                GameObject label = new GameObject();
                label.name = "Image_top";
                label.AddComponent<RectTransform>();
                label.AddComponent<Button>();
                label.transform.SetParent(item.transform);
                label.AddComponent<Image>();
                // Header strip at the top of the entry, drawn at alpha 165 of 255.
                label.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/slotname");
                label.GetComponent<Image>().color = new Color32(255, 255, 255, 165);
                label.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 72.8f);
                label.GetComponent<RectTransform>().sizeDelta = new Vector2(230f, 26.4f);
                label.GetComponent<RectTransform>().localScale = new Vector2(1, 1);


                GameObject label2 = new GameObject();
                label2.name = "Image_background";
                label2.AddComponent<RectTransform>();
                label2.AddComponent<Button>();
                label2.transform.SetParent(item.transform);
                label2.AddComponent<Image>();
                label2.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/item");
                label2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -13f);
                label2.GetComponent<RectTransform>().sizeDelta = new Vector2(230f, 145f);
                label2.GetComponent<RectTransform>().localScale = new Vector2(1, 1);


                GameObject name = new GameObject();
                name.name = "Text_name";
                name.AddComponent<RectTransform>();
                name.AddComponent<Text>();
                name.transform.SetParent(item.transform);
                // Save name on the left of the header, with the date on the right at the same
                // height.
                name.GetComponent<Text>().text = j[i]["name"].str;
                name.GetComponent<Text>().font = Resources.Load<Font>("Fonts/OpenSans/OpenSansRegular");
                name.GetComponent<Text>().fontSize = 15;
                name.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
                name.GetComponent<RectTransform>().anchoredPosition = new Vector2(-53.1f, 73f);
                name.GetComponent<RectTransform>().sizeDelta = new Vector2(106.1f   , 26.4f);
                name.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

                GameObject date = new GameObject();
                date.name = "Text_date";
                date.AddComponent<RectTransform>();
                date.AddComponent<Text>();
                date.transform.SetParent(item.transform);
                date.GetComponent<Text>().text = j[i]["date"].str;
                date.GetComponent<Text>().font = Resources.Load<Font>("Fonts/OpenSans/OpenSansRegular") ;
                date.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
                date.GetComponent<Text>().fontSize = 15;
                date.GetComponent<RectTransform>().anchoredPosition = new Vector2(67.7f, 73f);
                date.GetComponent<RectTransform>().sizeDelta = new Vector2(76.7f, 26.4f);
                date.GetComponent<RectTransform>().localScale = new Vector2(1, 1);


                GameObject partCount = new GameObject();
                partCount.name = "Text_Count";
                partCount.AddComponent<RectTransform>();
                partCount.AddComponent<Text>();
                partCount.transform.SetParent(item.transform);
                // Shows the number of elements in this save's parts array.
                partCount.GetComponent<Text>().text = "총 " +j[i]["parts"].Count + "개 부품";
                partCount.GetComponent<Text>().font = Resources.Load<Font>("Fonts/OpenSans/OpenSansRegular");
                partCount.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
                partCount.GetComponent<Text>().fontSize = 15;
                partCount.GetComponent<RectTransform>().anchoredPosition = new Vector2(-49.7f, 39.3f);
                partCount.GetComponent<RectTransform>().sizeDelta = new Vector2(75.9f, 30f);
                partCount.GetComponent<RectTransform>().localScale = new Vector2(1, 1);


                GameObject totalPrice = new GameObject();
                totalPrice.name = "Text_TotalPrice";
                totalPrice.AddComponent<RectTransform>();
                totalPrice.AddComponent<Text>();
                totalPrice.transform.SetParent(item.transform);
                // total_price is taken as the JSON value's text, and each part's price as a
                // string; both go through GetThousandCommaText, so e.g. 1234567 shows as
                // 1,234,567.
                totalPrice.GetComponent<Text>().text =GetThousandCommaText( j[i]["total_price"].ToString());
                totalPrice.GetComponent<Text>().font = Resources.Load<Font>("Fonts/OpenSans/OpenSansRegular");
                totalPrice.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
                totalPrice.GetComponent<Text>().fontSize = 15;
                totalPrice.GetComponent<RectTransform>().anchoredPosition = new Vector2(67.7f, 41f);
                totalPrice.GetComponent<RectTransform>().sizeDelta = new Vector2(76.7f, 26.4f);
                totalPrice.GetComponent<RectTransform>().localScale = new Vector2(1, 1);


                GameObject parts = new GameObject();
                parts.name = "Text_Parts";
                parts.AddComponent<RectTransform>();
                parts.AddComponent<Text>();
                parts.transform.SetParent(item.transform);
                // One line per part in the form name:price, so the text grows with the number of
                // parts.
                var partsPrice = string.Empty;
                for (int k = 0; k < j[i]["parts"].Count; k++)
                {
                    partsPrice += j[i]["parts"][k]["part_name"].str + ":" + GetThousandCommaText(j[i]["parts"][k]["price"].str) + "\n";
                }
                parts.GetComponent<Text>().text = partsPrice;
                parts.GetComponent<Text>().font = Resources.Load<Font>("Fonts/OpenSans/OpenSansRegular");
                parts.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
                parts.GetComponent<Text>().fontSize = 15;
                parts.AddComponent<ContentSizeFitter>();
                // ContentSizeFitter lets the height follow the text while the width stays at 205.
                parts.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                parts.GetComponent<RectTransform>().sizeDelta = new Vector2(205f, 0);
                parts.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -parts.GetComponent<RectTransform>().rect.height -5);
                parts.GetComponent<RectTransform>().localScale = new Vector2(1, 1);

                GameObject loadButton = new GameObject();
                loadButton.name = "Button_load";
                loadButton.AddComponent<RectTransform>();
                loadButton.AddComponent<Button>();
                loadButton.transform.SetParent(item.transform);
                loadButton.AddComponent<Image>();
                loadButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/load");
                loadButton.GetComponent<Button>().targetGraphic = loadButton.GetComponent<Image>();
                loadButton.GetComponent<RectTransform>().SetParent(item.transform);
                loadButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55f, -65f);
                loadButton.GetComponent<RectTransform>().sizeDelta = new Vector2(95f, 20f);
                loadButton.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                var carname = j[i]["car_name"].str;
                // Loads this save: hands its JSON to the car asset controller and flags a bundle
                // reload. When the save is for a different car than user.CarName, the current
                // prefab is destroyed, its asset bundle is unloaded with false (assets already
                // loaded stay in memory) and the part list is cleared. It then switches to the
                // load scene at level 2 and restarts the asset controller's work coroutine.
                loadButton.GetComponent<Button>().onClick.AddListener(delegate {
                    AssetCotrollerCar.SaveData = data;
                    Debug.Log(data);
                    Debug.Log(number);
                    MainScript.LoadAssetbundle_again = true;
                    // The comparison has to run before user.CarName is overwritten with this
                    // save's car further down.
                    if (user.CarName == carname)
                    {
                        Debug.Log("same");
                    }
                    else
                    {
                        Debug.Log("not same");
                        Destroy(AssetCotrollerCar.assetbundlePrefab);
                        AssetCotrollerCar.assetbundle.Unload(false);
                        partController.Parts.Clear();
                    }
                 
                    scene.Scene = "load_scene";
                    user._Id = id;
                    user.CarName = carname;
                    scene.setLevel(2);
                    StartCoroutine(AssetCotrollerCar.doWork());
                    
                    });

                GameObject remove = new GameObject();
                remove.name = "Button_remove";
                remove.AddComponent<RectTransform>();
                remove.AddComponent<Button>();
                remove.transform.SetParent(item.transform);
                remove.AddComponent<Image>();
                remove.GetComponent<Image>().sprite = Resources.Load<Sprite>("MypageCanvas/savedata/remove");
                remove.GetComponent<Button>().targetGraphic = remove.GetComponent<Image>();
                remove.GetComponent<RectTransform>().SetParent(item.transform);
                remove.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, -65f);
                remove.GetComponent<RectTransform>().sizeDelta = new Vector2(95f, 20f);
                remove.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                // Deletes this entry's save on the server by its _id; remove_tune_post then
                // reloads the list.
                remove.GetComponent<Button>().onClick.AddListener(delegate {
                    StartCoroutine(remove_tune_post(id));
                    });

                

            }

            // Sizes the scroll content for the number of entries just built; an empty array gives
            // zero height.
            resizeVetical_savedata(j.Count);
        }

    }
    /// <summary>
    /// Posts {"_id": ...} to the remove endpoint when an email is known, then starts load_tune
    /// whatever the outcome, so the list is refreshed from the server; a failed request is only
    /// logged.
    /// </summary>
    public IEnumerator remove_tune_post(string _id)
    {
        if (user.Email != null)
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();
            postHeader.Add("Content-Type", "application/json");
            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            js.AddField("_id", _id);
            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            WWW form = new WWW(GlobalProperty.urlUser + "/save/remove_save", formData, postHeader);
            yield return form;
            StartCoroutine(load_tune());
            if (form.error == null)
            {
                yield break;
            }
            else Debug.Log(form.error);
        }
    }

    /// <summary>
    /// Formats an integer string with thousands separators, e.g. "1234567" gives "1,234,567" and
    /// "0" stays "0". int.Parse throws on text that is not a whole number or is outside the int
    /// range.
    /// </summary>
    public string GetThousandCommaText(string data)
    {
        return string.Format("{0:#,##0}", int.Parse(data));
    }


}
