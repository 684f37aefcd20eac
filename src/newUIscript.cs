/*
 * Builds the car tuning screen and drives its UI. `initial` starts two coroutines in the same
 * frame: `pre_setting` posts the car name to a server and stores the reply in `CarData`, while
 * `Initiate_car` polls `car_data_created` each frame until that reply exists. `Initiate_car` then
 * gets the car's asset bundle, instantiates the car, builds one part panel per category button,
 * and registers the parts. It also wires the category buttons and, for a saved session, restores
 * the material and wishlist. Much of this state is static and shared with other classes: `parts`,
 * `tunning_assetbundle`, the canvases and the category lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class newUIscript : MonoBehaviour
{

    [SerializeField]
    private CanvasManager canvasManager;

    /// <summary>
    /// Launch parameters. `Start` gives them defaults, and `AndroidtoUnity` can overwrite them from
    /// the Android intent extras; `scene` selects the new-car or load-save path in both coroutines.
    /// </summary>
    public static string scene;
    public static string car_name;
    public static string _id;
    public static string session;
    public static string id;
    public static string login_method;

    public ColorPickerTester Script_ColorPicker;
    public static List<Canvas> CanvasList;
    /// <summary>
    /// Canvases assigned in the inspector; `InstantiateCanvas` copies them into the static fields
    /// below so the static `show_*` helpers can be called without an instance.
    /// </summary>
    public Canvas MainCanvas_, SaveCanvas_, LoadingCanvas_, MovingCanvas_, ConnectionErrorCanvas_;
    public static Canvas MainCanvas, SaveCanvas, LoadingCanvas, MovingCanvas, ConnectionErrorCanvas;
    public GameObject orbitcamera;

    public Text LoadingText;

    /// <summary>
    /// When false, `AndroidtoUnity` reads the intent; when true, it leaves the current launch
    /// values untouched.
    /// </summary>
    public static bool restart = false;
    public static AssetBundle assetbundle;
    
    /// <summary>
    /// Handshake flag between the coroutines: only a successful `pre_setting` request sets it, and
    /// `Initiate_car` waits on it.
    /// </summary>
    public static bool car_data_created = false;
    /// <summary>
    /// These flags select the bundle branch in `Initiate_car`. `LoadAssetbundle_again` clears the
    /// panels but keeps the already instantiated car, while `Loadotherassetbundle` clears them and
    /// downloads again.
    /// </summary>
    public static bool LoadAssetbundle_again = false;
    public static bool Loadotherassetbundle = false;

    public static Text price_label_;
    public Text price_label;

    public GameObject Color_button;
    public GameObject Color_button_activated;

    public Transform Color_right_panel_;
    public static Transform Color_right_panel;

    public Transform panel;//contains every object in scroll rect, which is added to panel's child. 
    public Transform grid_layout;
    public Transform bottom_panel;

    private RectTransform bottom_panel_RectTransform;

    /// <summary>
    /// Arbitrary distinct codes, only ever compared for equality in the two toggles.
    /// </summary>
    private const int BOTTOM_PANEL_STATE_NORMAL = 5000;
    private const int BOTTOM_PANEL_STATE_DOWN = 5001;

    private const int COLOR_PANEL_STATE_ACTIVE = 6000;
    private const int COLOR_PANEL_STATE_INACTIVE = 6001;

    private int bottom_panel_state = BOTTOM_PANEL_STATE_NORMAL;

    private int color_panel_state = COLOR_PANEL_STATE_INACTIVE;

    private bool part_panel_showing;

    /// <summary>
    /// Name of the last clicked category button; while it is null, `Color_clicked_toggle` does
    /// nothing.
    /// </summary>
    public static string selected_part_category;

    public static GameObject tunning_assetbundle;

    /// <summary>
    /// Static part list searched by category in `set_all_material`, `Initiate_car` and
    /// `SliderButton`; `unused_part_initiate` appends to it directly.
    /// </summary>
    public static List<Part> parts = new List<Part>();

    public Transform testpart;

    public Transform Part_right_panel;
    /// <summary>
    /// One panel per category button, created in `Initiate_car` and always matched by
    /// `part_category_name` against button names.
    /// </summary>
    private List<bottomRightPartCategoryPanel> bottom_right_part_category_panels;
    private ScrollRect Part_right_panel_scroll;

    public static bottomRightColorCategoryPanelController color_controller;


    public Transform wishlist_panel;
    public Transform wishlist_layout;

    /// <summary>
    /// Slider value from the previous call, so `SliderButton` can move the car by the difference
    /// rather than the absolute value.
    /// </summary>
    public float sliderValue;
    public Vector3 wheel_original_position;

    /// <summary>
    /// Server reply for the current car; `Initiate_car` reads `file_url`, `car_name` and
    /// `asset_version` from it.
    /// </summary>
    public static JSONObject CarData;
    public string BundleURL;
    public string AssetName;

    public CanvasController CanvasController;

    public partController PartController;

    void Awake()
    {

    }

    public void color_panel_initiate()
    {
        // Must run after `Color_right_panel` has been copied from the inspector field, which
        // `Initiate_car` does before calling this.
        color_controller = new bottomRightColorCategoryPanelController(Color_right_panel, Script_ColorPicker, PartController.WheelController, PartController.WishListController);
    }

    public void part_category_panelANDcolor_category_panel_match()
    {
        // Maps each exception category except `normal` (brake, grill and wheel as added in
        // `Initiate_car`) to a color panel of its own name. Each one needs a matching part panel,
        // because `Find` returns null otherwise.
        foreach (string part_category in partController.exceptionPartCategory)
        {
            if (part_category != "normal")
            {
                bottomRightPartCategoryPanel this_bottom_right_part_category_panel = bottom_right_part_category_panels.Find(item => item.part_category_name == part_category);
                this_bottom_right_part_category_panel.color_category = part_category;
            }

        }
    }

    public void part_category_panelANDalpha_category_panel_match()
    {
        // Every alpha category (headlight, tint, taillight, led) shares the single `alpha` color
        // panel.
        foreach (string part_category in PartController.alphaPartCategory)
        {
            bottomRightPartCategoryPanel this_bottom_right_part_category_panel = bottom_right_part_category_panels.Find(item => item.part_category_name == part_category);
            this_bottom_right_part_category_panel.color_category = "alpha";
        }
    }

    public void part_category_panel_initiate()
    {
        // The children of `grid_layout` are the category buttons, so each panel takes its button's
        // name as its category name.
        foreach (Transform grid_object in grid_layout)
        {
            bottom_right_part_category_panels.Add(new bottomRightPartCategoryPanel(Part_right_panel, grid_object.name));
        }
    }

    public void set_all_material()
    {
        // Takes the material of the front bumper's first colorable mesh and strips the "
        // (Instance)" suffix Unity adds to instantiated materials, so "Red (Instance)" becomes
        // "Red". This needs a frontbumper part already in `parts`.
        bottomRightPartCategoryPanel.all_material = parts.Find(item => item.partCategory == "frontbumper").partAsset.Find("colorable").GetChild(0).GetComponent<MeshRenderer>().material.name.Replace(" (Instance)", string.Empty);
    }

    public void normal_part_initiate()
    {
        // Children of the instantiated car are named with underscore-separated fields, and field 1
        // is the category, so "normal_hood" gives "hood".
        foreach (Transform asset in tunning_assetbundle.transform)
        {
            if (asset.name.Contains("normal_"))
            {
                // The match is a substring test against panel names, so a category such as "lip"
                // would also match a "frontlip" panel; assets whose category matches no panel are
                // skipped.
                if (bottom_right_part_category_panels.FindIndex(item => item.part_category_name.Contains(asset.name.Split('_')[1])) != -1)
                {
                    PartController.AddNormalPart(new Part(asset.name, asset.name.Split('_')[1], "normal", asset));
                }
            }
        }
    }

    public void part_initiate()
    {
        foreach (Transform asset in tunning_assetbundle.transform)
        {
            if (asset.name.Contains("part_"))
            {
                if (bottom_right_part_category_panels.FindIndex(item => item.part_category_name.Contains(asset.name.Split('_')[1])) != -1)
                {
                    // Field 3 is the price, so "part_spoiler_a_1500" gives category "spoiler" and
                    // price 1500; `int.Parse` throws if there are fewer than four fields or field
                    // 3 is not a number.
                    PartController.AddTuningPart(new Part(asset.name, asset.name.Split('_')[1], "part", asset) { price = int.Parse(asset.name.Split('_')[3]) });
                }
            }
        }
    }

    /// <summary>
    /// Unlike the two methods above, this applies no panel check and skips `PartController`. It
    /// adds every child whose name contains the given text to `parts` as a normal part.
    /// </summary>
    public void unused_part_initiate(string part_category)
    {
        foreach (Transform asset in tunning_assetbundle.transform)
        {
            if (asset.name.Contains(part_category))
            {
                parts.Add(new Part(asset.name, asset.name.Split('_')[1], "normal", asset));
            }
        }
    }

    public void part_category_clicked()
    {
        part_panel_showing = true;
        // The color view is closed first. The toggle restores the previously selected category's
        // panel, because `selected_part_category` is not yet updated, and the loop below hides it
        // again.
        if (color_panel_state == COLOR_PANEL_STATE_ACTIVE)
        {
            Color_clicked_toggle();
        }
        foreach (bottomRightPartCategoryPanel bottom_right_part_category_panel in bottom_right_part_category_panels)
        {
            bottom_right_part_category_panel.panel.SetActive(false);
        }
        // The button is identified through the event system's current selection, which is why the
        // listeners added below need not capture their button.
        selected_part_category = EventSystem.current.currentSelectedGameObject.name;
        foreach (Transform grid_object in grid_layout)
        {
            if (grid_object.GetComponent<Button>().name == selected_part_category)
            {
                // The selected button turns blue and all the others are reset.
                grid_object.GetComponent<Image>().color = new Color32(0, 107, 255, 255);
            }
            else
            {
                grid_object.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
            }
        }
        bottom_right_part_category_panels.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).panel.SetActive(true);
        // Points the shared scroll rect at the newly shown panel so that scrolling moves its
        // content.
        Part_right_panel_scroll.content = bottom_right_part_category_panels.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).recttransform;
    }

    public void part_category_panel_unactivate()
    {
        part_panel_showing = false;
        foreach (bottomRightPartCategoryPanel bottom_right_part_category_panel in bottom_right_part_category_panels)
        {
            bottom_right_part_category_panel.panel.SetActive(false);
        }
    }

    public void Color_clicked_toggle()
    {
        // Both branches first hide every part panel.
        if (selected_part_category != null)
        {

            part_panel_showing = false;
            part_category_panel_unactivate();
            if (color_panel_state == COLOR_PANEL_STATE_ACTIVE)
            {
                color_panel_state = COLOR_PANEL_STATE_INACTIVE;
                Color_button_activated.SetActive(false);
                Color_button.SetActive(true);
                // Leaving color mode brings back the selected category's part panel and its scroll
                // content, then turns off the color panels.
                bottom_right_part_category_panels.Find(item => item.part_category_name == selected_part_category).panel.SetActive(true);
                Part_right_panel_scroll.content =
                bottom_right_part_category_panels.Find(item => item.part_category_name == selected_part_category).recttransform;

                color_controller.off_color_category_panels();
            }
            else if (color_panel_state == COLOR_PANEL_STATE_INACTIVE)
            {
                color_panel_state = COLOR_PANEL_STATE_ACTIVE;
                Color_button_activated.SetActive(true);
                Color_button.SetActive(false);

                // Entering color mode follows the category's `color_category` (its own name,
                // `alpha`, or as assigned elsewhere) to the color panel of that name, then scrolls
                // to it and shows it.
                Color_right_panel.GetComponent<ScrollRect>().content = color_controller.bottomRightColorCategoryPanels.Find(item => item.color_category_name ==
                    bottom_right_part_category_panels.Find(item => item.part_category_name == selected_part_category).color_category).recttransform;
                color_controller.bottomRightColorCategoryPanels.Find(item => item.color_category_name ==
                    bottom_right_part_category_panels.Find(item => item.part_category_name == selected_part_category).color_category).actvie_panel();
            }
        }
    }


    //part_category 패널에 part_category  버튼이 눌릴때마다 수행하는 함수.
    public void part_category_add_click_listener()
    {
        // Each call adds one more listener per button, so calling it twice would run the click
        // handler twice per press.
        foreach (Transform grid_object in grid_layout)
        {

            Button TempButton = grid_object.GetComponent<Button>();

            TempButton.onClick.AddListener(() =>
            {
                part_category_clicked();
            });
        }
    }

    public void Color_right_panel_initiate()
    {

    }

    void bottom_panel_size_position_set()
    {
        // Caches the scroll rect that the category click and color toggle handlers need.
        Part_right_panel_scroll = Part_right_panel.GetComponent<ScrollRect>();
        RectTransform grid_layout_RectTransform = grid_layout.GetComponent<RectTransform>();


        // Each category button takes 160 px, so 10 buttons give a width of 1600.
        grid_layout_RectTransform.sizeDelta = new Vector2(grid_layout.childCount * 160, 32.81f);

        // With 10 buttons, integer math gives x = (1600 - 10) / 2 + 10 = 805.
        grid_layout_RectTransform.anchoredPosition =
            new Vector2((grid_layout.childCount * 160 - 10) / 2 + 10, 0);//스크롤 바가 화면에 보이면서 10pixel 감소한 값
        grid_layout.GetComponent<GridLayoutGroup>().padding.top = 12;

        RectTransform wishlist_layout_RectTransform = wishlist_layout.GetComponent<RectTransform>();
        // Each wishlist row takes 42 px. With 5 rows, the height is 210 and y is -210 / 2 = -105,
        // which aligns the layout's top with its anchor.
        wishlist_layout_RectTransform.sizeDelta = new Vector2(133.1f, wishlist_layout.childCount * 42);

        wishlist_layout_RectTransform.anchoredPosition = new Vector2(0, -wishlist_layout.childCount * 42 / 2);

        bottom_panel_RectTransform = bottom_panel.GetComponent<RectTransform>();
        // `bottom_panel_toggle` reads this cached rect and state, so this must run before the
        // first toggle.
        bottom_panel_state = BOTTOM_PANEL_STATE_NORMAL;
    }

    IEnumerator pre_setting()
    {

        // Both scene branches send the same request. On failure, the flag stays false, so
        // `Initiate_car` keeps waiting while the error canvas is shown; a scene matching neither
        // value sends nothing.
        if (scene == "new_scene")
        {

            Dictionary<string, string> postHeader = new Dictionary<string, string>();  // for POST data
            postHeader.Add("Content-Type", "application/json");

            JSONObject js = new JSONObject();
            js.AddField("car_name", car_name);


            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString()); // POST data should be in byte array form.

            WWW form = new WWW("http://203.0.113.10:8080/get_car", formData, postHeader);
            // `WWW` with post data sends a POST, and yielding it resumes the coroutine once the
            // response or error has arrived.
            yield return form;
            if (form.error == null)
            {
                CarData = new JSONObject(form.text);

                car_data_created = true;

            }
            else
            {
                Debug.Log(form.error);
                show_connection_error_canvas();
            }
        }
        else if (scene == "load_scene")
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();  // for POST data
            postHeader.Add("Content-Type", "application/json");

            JSONObject js = new JSONObject();
            js.AddField("car_name", car_name);


            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString()); // POST data should be in byte array form.

            WWW form = new WWW("http://203.0.113.10:8080/get_car", formData, postHeader);
            yield return form;

            if (form.error == null)
            {
                CarData = new JSONObject(form.text);
                Debug.Log(form.text);

                car_data_created = true;

            }
            else
            {
                Debug.Log(form.error);
                show_connection_error_canvas();
            }
        }
    }

    IEnumerator Initiate_car()
    {
        // Polls once per frame until `pre_setting` succeeds.
        while (!car_data_created)
        {
            yield return null;
        }

        GameObject prefab = null;
        BundleURL = CarData["file_url"].str;
        BundleURL = "http://" + BundleURL;
        AssetName = CarData["car_name"].str;

        // In this branch nothing is downloaded, and the car instantiated by the earlier run is
        // reused.
        if (LoadAssetbundle_again)
        {
            foreach (Transform child in Part_right_panel)
            {
                GameObject.Destroy(child.gameObject);

            }
            foreach (Transform child in Color_right_panel)
            {
                // Clearing inside the loop repeats harmlessly; the list ends empty once any child
                // exists.
                color_controller.bottomRightColorCategoryPanels.Clear();
                GameObject.Destroy(child.gameObject);
            }
        }
        else if (Loadotherassetbundle)
        {


            foreach (Transform child in Part_right_panel)
            {
                GameObject.Destroy(child.gameObject);

            }
            foreach (Transform child in Color_right_panel)
            {
                color_controller.bottomRightColorCategoryPanels.Clear();
                GameObject.Destroy(child.gameObject);
            }

            // The version comes from the server data; Unity reuses a cached bundle with the same
            // URL and version instead of downloading it again.
            WWW www = WWW.LoadFromCacheOrDownload(BundleURL, int.Parse(CarData["asset_version"].ToString()));
            while (!www.isDone)
            {
                // Progress runs from 0 to 1, so it is shown as 0 to 100.
                LoadingText.text = www.progress * 100 + "";
                Debug.Log(www.progress * 100 + "");
                yield return null;
            }
            yield return www;


            // The exception ends the coroutine, so no panels are built and the main canvas is
            // never shown.
            if (www.error != null) throw new System.Exception("WWW download had an error:" + www.error);
            assetbundle = www.assetBundle;

            prefab = assetbundle.LoadAsset<GameObject>(AssetName);
            // The instantiated copy, not the prefab, is the car whose direct children are the
            // parts scanned below.
            tunning_assetbundle = Instantiate<GameObject>(prefab);

            Debug.Log(assetbundle);
        }
        else
        {
            WWW www = WWW.LoadFromCacheOrDownload(BundleURL, int.Parse(CarData["asset_version"].ToString()));
            while (!www.isDone)
            {
                yield return null;
            }
            yield return www;


            if (www.error != null) throw new System.Exception("WWW download had an error:" + www.error);
            assetbundle = www.assetBundle;
            prefab = assetbundle.LoadAsset<GameObject>(AssetName);
            tunning_assetbundle = Instantiate<GameObject>(prefab);
        }


        orbitcamera.GetComponent<bl_CameraOrbit>().Target = tunning_assetbundle.transform;

        // These lists are shared; each run of this coroutine appends the same names again.
        partController.exceptionPartCategory.Add("normal");
        partController.exceptionPartCategory.Add("brake");
        partController.exceptionPartCategory.Add("grill");
        partController.exceptionPartCategory.Add("wheel");
        PartController.alphaPartCategory.Add("headlight");
        PartController.alphaPartCategory.Add("tint");
        PartController.alphaPartCategory.Add("taillight");
        PartController.alphaPartCategory.Add("led");
        bottomRightColorCategoryPanelController.colorableAllPartCategory.AddRange(new string[] {
             "frontbumper", "frontlip", "sideskirt", "sidelip", "rearbumper", "rearlip", "hood", "roof", "trunk", "body",
            "sidemirror", "door", "shark", "spoiler" });

        Color_right_panel = Color_right_panel_;
        price_label_ = price_label;

        // Created fresh on each run, and it must exist before `part_category_panel_initiate` adds
        // to it.
        bottom_right_part_category_panels = new List<bottomRightPartCategoryPanel>();

        part_category_panel_initiate();

        // Order matters: panels must exist before parts are filtered against them, and
        // `set_all_material` needs the frontbumper part.
        normal_part_initiate();
        set_all_material();
        part_initiate();

        unused_part_initiate("body");

        unused_part_initiate("trunk");
        unused_part_initiate("door");


        bottom_panel_size_position_set();

        part_category_add_click_listener();

        color_panel_initiate();

        // Requires a part whose category is `wheel`; `SliderButton` later restores the wheel to
        // this position.
        wheel_original_position = parts.Find(item => item.partCategory == "wheel").partAsset.position;

        wishlist_controller wishlist = new wishlist_controller(wishlist_panel);

        if (scene == "new_scene")
        {


        }
        else if (scene == "load_scene")
        {
            Dictionary<string, string> postHeader = new Dictionary<string, string>();  // for POST data
       
            postHeader.Add("Content-Type", "application/json");

            JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
            // The save is looked up by `_id`, which `AndroidtoUnity` fills from the `scene_number`
            // extra.
            js.AddField("_id", _id);


            byte[] formData = System.Text.Encoding.UTF8.GetBytes(js.ToString());
            WWW form = new WWW("http://203.0.113.10:9000/search_save", formData, postHeader);
            yield return form;
            if (form.error != null)
            {
                Debug.Log(form.error);
                show_connection_error_canvas();
                // On failure, the rest of the setup, including showing the main canvas, is
                // skipped.
                yield break;
            }
            JSONObject result = new JSONObject(form.text);
            
            // The saved name is matched against the known materials; `Find` returns null if none
            // has that name.
            Material newAllMaterial = bottomRightColorCategoryPanel.materials.Find(item => item.name == result["all_material"].str);

            foreach (Part Temppart in partController.Parts.FindAll(item =>
                                                                                       bottomRightColorCategoryPanelController.colorableAllPartCategory.Contains(item.partCategory)))
            {


                // Parts with no children are skipped; the others record the saved material name
                // and get the material on their `colorable` meshes.
                if (Temppart.partAsset.childCount != 0)
                {
                    //SPOT_CODE:2:ALL_MATERIAL
                    Temppart.material = result["all_material"].str;

                    // With more than one colorable child, every renderer under it is updated; with
                    // exactly one, only the first renderer is.
                    if (Temppart.partAsset.Find("colorable").childCount > 1)
                    {
                        foreach (Renderer Temppart_renderer in Temppart.partAsset.Find("colorable").GetComponentsInChildren<Renderer>())
                        {


                            Temppart_renderer.material = newAllMaterial;
                        }
                    }
                    else if (Temppart.partAsset.Find("colorable").childCount != 0)
                    {
                        Temppart.partAsset.Find("colorable").GetComponentInChildren<Renderer>().material = newAllMaterial;
                    }


                }



            }
            for (int i = 0; i < result["parts"].Count; i++)
            {
                // Each saved part name is looked up in the static `parts` list and added to the
                // wishlist; a name not found adds null.
                Part w = parts.Find(item => item.partName == result["parts"][i]["part_name"].str);

                wishlist_controller.wish_list_part.Add(w);

            }

        }
        //wish list initiate
        wishlist_controller.refresh();

        // The color controller exists by this point, so the category-to-color mapping can run, and
        // the main canvas appears only once setup has finished.
        part_category_panelANDcolor_category_panel_match();
        part_category_panelANDalpha_category_panel_match();
        show_main_canvas();
    }

    public void load_tune_data()
    {
    }

    void Start()
    {
        // Default launch values, which `AndroidtoUnity` can replace.
        scene = "new_scene";
        id = "demo.user@mail.example";
        login_method = "email";
        car_name = "elentra";
    }

    bool AndroidtoUnity()
    {
        // The intent is read only when `restart` is false; the method returns true on every path.
        if (!restart)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                    AndroidJavaObject intent = jo.Call<AndroidJavaObject>("getIntent");

                    // Extras are read only when the intent carries a `scene` extra; otherwise the
                    // current values stay.
                    bool hasExtra = intent.Call<bool>("hasExtra", "scene");

                    if (hasExtra)
                    {
                        AndroidJavaObject bundle = intent.Call<AndroidJavaObject>("getExtras");

                        session = bundle.Call<string>("getString", "session");
                        id = bundle.Call<string>("getString", "id");
                        scene = bundle.Call<string>("getString", "scene");
                        if (scene == "new_scene")
                        {
                            car_name = bundle.Call<string>("getString", "car_name");
                        }
                        else if (scene == "load_scene")
                        {
                            _id = bundle.Call<string>("getString", "scene_number");
                            car_name = bundle.Call<string>("getString", "car_name");

                        }



                    }
                }

            }
            catch (System.Exception)
            {
                Debug.Log("error!");
                // Any failure in the Java calls, such as running off Android, falls back to the
                // same defaults as `Start`.
                scene = "new_scene";
                id = "demo.user@mail.example";
                login_method = "email";
                car_name = "elentra";
            }

            return true;
        }
        return true;
    }



    public void initial()
    {
        // Both coroutines start in the same frame, and `Initiate_car` orders itself after
        // `pre_setting` through `car_data_created`. `load_tune_data` runs immediately, before
        // either has finished.
        StartCoroutine(pre_setting());
        StartCoroutine(Initiate_car());

        load_tune_data();
    }

    // Update is called once per frame
    void Update()
    {

    }




    public void add_wish_list()
    {


    }



    //UI events

    public void bottom_panel_toggle()
    {
        // Switches between the lowered position at y -48 and the normal position at y 69.42004.
        if (bottom_panel_state == BOTTOM_PANEL_STATE_NORMAL)
        {
            bottom_panel_RectTransform.anchoredPosition = new Vector2(0f, -48f);
            bottom_panel_state = BOTTOM_PANEL_STATE_DOWN;
        }
        else if (bottom_panel_state == BOTTOM_PANEL_STATE_DOWN)
        {
            bottom_panel_RectTransform.anchoredPosition = new Vector2(0f, 69.42004f);
            bottom_panel_state = BOTTOM_PANEL_STATE_NORMAL;
        }
    }

    public void save_clicked()
    {
        // The save canvas opens only when the wishlist has at least one part.
        if (wishlist_controller.wish_list_part.Count != 0)
        {

            show_save_canvas();
        }

    }

    public void InstantiateCanvas()
    {
        // Must run before any `show_*` call. Canvases are registered in the order Loading, Main,
        // Save, Moving, ConnectionError.
        MainCanvas = MainCanvas_;
        LoadingCanvas = LoadingCanvas_;
        SaveCanvas = SaveCanvas_;
        MovingCanvas = MovingCanvas_;
        ConnectionErrorCanvas = ConnectionErrorCanvas_;
        CanvasController = new CanvasController();
        CanvasController.AddCanvas(LoadingCanvas);
        CanvasController.AddCanvas(MainCanvas);
        CanvasController.AddCanvas(SaveCanvas);
        CanvasController.AddCanvas(MovingCanvas);
        CanvasController.AddCanvas(ConnectionErrorCanvas);
    }

    public static void show_loading_canvas()
    {
        // Canvases are shown by name, so the string must match the name of a registered canvas.
        CanvasController.ShowCanvas("LoadingCanvas");
    }

    public static void show_select_slot_canvas()
    {
        CanvasController.ShowCanvas("NameSlotCanvas");
    }

    public static void show_main_canvas()
    {
        CanvasController.ShowCanvas("MainCanvas");
    }

    public static void show_save_canvas()
    {
        CanvasController.ShowCanvas("SaveCanvas");
    }
    public static void show_moving_canvas()
    {
        CanvasController.ShowCanvas("MovingCanvas");
    }
    public static void show_connection_error_canvas()
    {
        CanvasController.ShowCanvas("ConnectionErrorCanvas");
    }
    public static void show_colorpicker_canvas()
    {
        CanvasController.ShowCanvas("ColorPickerCanvas");
    }

    public void exit_button_clicked()
    {
        Debug.Log("exit clicked");
    }

    public void headlight_on_clicked()
    {
       

        // Throws if no object carries the `orbit_camera` tag or it lacks a `FlareLayer`.
        GameObject Myobject = GameObject.FindGameObjectWithTag("orbit_camera");

       
        Myobject.GetComponent<FlareLayer>().enabled = true;
        Debug.Log("headlight_on clicked");

    }

    public void headlight_off_clicked()
    {
        
        GameObject Myobject = GameObject.FindGameObjectWithTag("orbit_camera");

        Myobject.GetComponent<FlareLayer>().enabled = false;
        

        Debug.Log("headlight_off clicked");
    }

    public void SliderButton(Slider slider)
    {
        
        // Iterating a Transform visits only its direct children. Each one not named `wheel` moves
        // by the change since the last call, so going from 0.2 to 0.5 raises it 0.3 units.
        foreach (Transform asset in tunning_assetbundle.GetComponent<Transform>())
        {

            if (asset.name != "wheel")
            {
                asset.position += Vector3.up * (slider.value - sliderValue);
            }

        }
       

        sliderValue = slider.value;
        
        // The part with category `wheel` is then put back at the position stored in
        // `Initiate_car`, so only the body rises.
        parts.Find(item => item.partCategory=="wheel").partAsset.position = wheel_original_position;
    }
}
