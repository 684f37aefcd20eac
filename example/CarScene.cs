// The host's part: builds CarScene in code, as Unity would load it, with every inspector field the scripts read.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class CarScene
{
    /// <summary>
    /// Build makes one button per entry under PartCategoryGrid, named after the entry and in array
    /// order, so the input path PartCategoryGrid/#2 in Program reaches the hood button.
    /// </summary>
    public static readonly string[] partCategories = { "frontbumper", "rearbumper", "hood", "spoiler", "muffler", "brake", "grill", "tint", "led", "flare", "wheel" };
    /// <summary>
    /// Each entry becomes a button in WheelDetailGrid. That grid sits under WheelDetail2Panel,
    /// which Build deactivates, so both buttons start hidden along with it.
    /// </summary>
    public static readonly string[] wheelParts = { "rim", "tire" };
    // level1's inspector fields Debug and CarName: the car to open in debug mode, or null.
    public static string debugCar;

    /// <summary>
    /// Every UI object gets its RectTransform right after creation, so layout groups, sizeDelta and
    /// anchoredPosition work on it. With a null parent the object stays at the scene root, and that
    /// is how UiCanvas makes each canvas a separate root.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<RectTransform>();
        if (parent != null)
        {
            g.transform.SetParent(parent);
        }
        return g;
    }

    static Button UiButton(string name, Transform parent)
    {
        GameObject g = Ui(name, parent);
        // The Image is added first so the Button that follows has a graphic on the same object.
        // Only the Button is returned, and callers reach the object through its gameObject.
        g.AddComponent<Image>();
        return g.AddComponent<Button>();
    }

    static Text UiText(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Puts the Canvas and the canvas script on the same root object and points the script's
    /// mainCanvas at that Canvas. The caller gets the script and reaches the object through its
    /// transform; T must derive from basicCanvas to have that field.
    /// </summary>
    static T UiCanvas<T>(string name) where T : basicCanvas
    {
        GameObject g = Ui(name, null);
        Canvas canvas = g.AddComponent<Canvas>();
        T script = g.AddComponent<T>();
        script.mainCanvas = canvas;
        return script;
    }

    /// <summary>
    /// Creates count children named prefix plus index. For example, Rects(panel, "Main", 7) gives
    /// Main0 to Main6, with Main2 at index 2, so array index, child index and name all agree.
    /// </summary>
    static RectTransform[] Rects(Transform parent, string prefix, int count)
    {
        RectTransform[] rects = new RectTransform[count];
        for (int i = 0; i < count; i++)
        {
            rects[i] = Ui(prefix + i, parent).GetComponent<RectTransform>();
            // Each rect starts at 100 by 100 instead of zero size, so a size read from them before
            // any layout is not zero.
            rects[i].sizeDelta = new Vector2(100, 100);
        }
        return rects;
    }

    // Sets a private [SerializeField] field, as Unity's serializer does.
    static void Wire(object target, string field, object value)
    {
        // Non-public instance fields are included in the lookup. The name must match the field
        // exactly: GetField returns null for any other name, and SetValue on that null then
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Creates the orbit camera, one Scripts object holding the top-level controllers, and then one
    /// root per canvas; within each group the cross references are assigned last. Every object
    /// exists before any reference to it is set. Objects created under an inactive parent, such as
    /// the wheel buttons, exist from the start but stay hidden until that parent is activated.
    /// </summary>
    public static void Build()
    {
        GameObject camera = new GameObject("OrbitCamera");
        // The camera is tagged orbit_camera and is also passed directly to assetCotrollerCar as
        // orbitcamera. Its bl_CameraOrbit also goes to the my page canvas.
        camera.tag = "orbit_camera";
        camera.AddComponent<bl_CameraOrbit>();
        camera.AddComponent<FlareLayer>();

        GameObject scripts = new GameObject("Scripts");
        // MainScript, the three level components, the asset controller and CanvasManager share one
        // GameObject, so GetComponent on any of them reaches the others.
        MainScript mainScript = scripts.AddComponent<MainScript>();
        level1 level1 = scripts.AddComponent<level1>();
        level2 level2 = scripts.AddComponent<level2>();
        level3 level3 = scripts.AddComponent<level3>();
        assetCotrollerCar assetController = scripts.AddComponent<assetCotrollerCar>();
        CanvasManager canvasManager = scripts.AddComponent<CanvasManager>();

        // Main canvas: the part categories, the right-hand panels and the wish list.
        MainCanvas mainCanvas = UiCanvas<MainCanvas>("MainCanvas");
        Transform main = mainCanvas.transform;
        main.gameObject.tag = "MainCanvas";
        // The part, wish list and wheel controllers sit on the main canvas object beside
        // MainCanvas, so they share its active state.
        partController partController = main.gameObject.AddComponent<partController>();
        wishListController wishList = main.gameObject.AddComponent<wishListController>();
        wheelController wheelController = main.gameObject.AddComponent<wheelController>();

        GameObject bottomPanel = Ui("BottomPanel", main);
        GameObject categoryPanel = Ui("PartCategoryPanel", bottomPanel.transform);
        categoryPanel.AddComponent<ScrollRect>();
        GameObject grid = Ui("PartCategoryGrid", categoryPanel.transform);
        // The grid carries the partCategoryGridLayout tag and is also given to MainCanvas as
        // gridLayout, so the tag and the field lead to the same object.
        grid.tag = "partCategoryGridLayout";
        grid.AddComponent<GridLayoutGroup>();
        foreach (string category in partCategories)
        {
            UiButton(category, grid.transform);
        }

        GameObject partRightPanel = Ui("PartRightPanel", main);
        partRightPanel.tag = "partRightPanel";
        // The part and color right panels each get a tag and a ScrollRect. The part panel also
        // goes into MainCanvas.hideElements and into partController's private Part_right_panel;
        // the color panel goes into MainCanvas.ColorRightPanel and
        // partController.Color_right_panel.
        partRightPanel.AddComponent<ScrollRect>();
        GameObject colorRightPanel = Ui("ColorRightPanel", main);
        colorRightPanel.tag = "ColorRightPanel";
        colorRightPanel.AddComponent<ScrollRect>();
        GameObject changeShader = Ui("ChangeShaderPanel", main);
        // The shader panel starts hidden. partController gets it as PaenlChangeShader, with
        // changeShader set to true near the end of Build.
        changeShader.SetActive(false);

        // Both toggle buttons are wired into private partController fields by Wire further down:
        // the plain one as ColorClickedToggleButton and the other as
        // ColorClickedToggleButtonActivated.
        Button colorButton = UiButton("ColorButton", main);
        Button colorButtonActivated = UiButton("ColorButtonActivated", main);

        GameObject colorDetail = Ui("ColorDetail", main);
        GameObject colorGrid = Ui("ColorDetailGrid", colorDetail.transform);
        // Three slot buttons named 1, 2 and 3. Their objects go to partController.Color1, Color2
        // and Color3 in list order, so Color1 is the button named 1.
        List<GameObject> colorSlots = new List<GameObject>();
        foreach (string slot in new string[] { "1", "2", "3" })
        {
            colorSlots.Add(UiButton(slot, colorGrid.transform).gameObject);
        }
        GameObject wheelDetail = Ui("WheelDetail", main);
        GameObject wheelDetail2 = Ui("WheelDetail2Panel", main);
        // WheelDetail2Panel is deactivated before its grid is made, so the grid and its rim and
        // tire buttons start hidden. wheelController gets the panel as wheelDetail2Panel, and
        // partController gets the grid as gridLayoutWheelDetail.
        wheelDetail2.SetActive(false);
        GameObject wheelGrid = Ui("WheelDetailGrid", wheelDetail2.transform);
        foreach (string wheelPart in wheelParts)
        {
            UiButton(wheelPart, wheelGrid.transform);
        }

        GameObject wishListPanel = Ui("WishList", main);
        GameObject wishListLayout = Ui("WishListLayout", wishListPanel.transform);
        wishListLayout.AddComponent<VerticalLayoutGroup>();
        // PriceLabel is a sibling of WishListLayout, so the vertical layout arranges only the wish
        // list entries and not the label.
        Text priceLabel = UiText("PriceLabel", wishListPanel.transform);

        GameObject wheelPanel = Ui("WheelPanel", main);
        GameObject wheelCategoryLayout = Ui("WheelCategoryLayout", wheelPanel.transform);
        GameObject wheelListLayout = Ui("WheelListLayout", wheelPanel.transform);
        // The wheel panel is hidden after its two layouts are made; wheelController receives the
        // panel and both layouts.
        wheelPanel.SetActive(false);

        GameObject loadingCircle = Ui("LoadingCircle", main);
        // LoadingCircle.start and end switch this object on and off, so it starts inactive.
        // partController receives it through Wire.
        LoadingCircle circle = loadingCircle.AddComponent<LoadingCircle>();
        loadingCircle.SetActive(false);

        GameObject colorPicker = Ui("ColorPicker", main);
        ColorPickerTester picker = colorPicker.AddComponent<ColorPickerTester>();
        // ColorPickerTester.colorChanged copies this material for every color, so it must be set
        // before any color is picked.
        picker.mat = new Material("ColorPickerMat");
        // The panel is the picker's own object, so panelOff hides the picker itself.
        picker.panel = colorPicker;
        colorPicker.SetActive(false);

        Image lightOn = Ui("LightOn", main).AddComponent<Image>();
        Image lightOff = Ui("LightOff", main).AddComponent<Image>();

        mainCanvas.ColorPickerTest = picker;
        mainCanvas.ColorRightPanel = colorRightPanel.transform;
        mainCanvas.partCategoryPanel = categoryPanel.transform;
        mainCanvas.gridLayout = grid.transform;
        mainCanvas.panel = bottomPanel.transform;
        mainCanvas.wishlistLayout = wishListLayout.transform;
        mainCanvas.bottomPanelRectTransform = bottomPanel.GetComponent<RectTransform>();
        // hideElements lists the part right panel and the wish list panel.
        mainCanvas.hideElements = new GameObject[] { partRightPanel, wishListPanel };

        wishList.PartController = partController;
        // The wish list controller gets the layout's RectTransform, the price label and the whole
        // WishList panel.
        wishList.recttransform = wishListLayout.GetComponent<RectTransform>();
        wishList.priceLabel = priceLabel;
        wishList.wishlist = wishListPanel.transform;

        wheelController.categoryLayout = wheelCategoryLayout.transform;
        wheelController.panelLayout = wheelListLayout.transform;
        wheelController.wheelPanel = wheelPanel;
        wheelController.wheelDetail2Panel = wheelDetail2;

        // The right-hand control canvases, the moving canvas and its touch controllers.
        MufflerControlCanvas mufflerCanvas = UiCanvas<MufflerControlCanvas>("MufflerControlCanvas");
        Slider mufflerSlider = Ui("MufflerSlider", mufflerCanvas.transform).AddComponent<Slider>();
        // A new Slider runs from 0 to 1, so lowering the minimum gives both sliders the range -1
        // to 1, with 0 in the middle.
        mufflerSlider.minValue = -1;
        SuspensionCanvas suspensionCanvas = UiCanvas<SuspensionCanvas>("SuspensionCanvas");
        Slider suspensionSlider = Ui("SuspensionSlider", suspensionCanvas.transform).AddComponent<Slider>();
        suspensionSlider.minValue = -1;

        MovingCanvas movingCanvas = UiCanvas<MovingCanvas>("MovingCanvas");
        // Road is a plain inactive object without a RectTransform, used only as
        // wheel_rotation.road.
        GameObject road = new GameObject("Road");
        road.SetActive(false);
        wheel_rotation rotation = Ui("WheelRotation", movingCanvas.transform).AddComponent<wheel_rotation>();
        rotation.road = road.transform;
        movingCanvas.WheelRotationController = rotation;
        // Program.Touch finds these two controllers by the names TouchLeft and TouchRight, so its
        // touch and release input depends on these names.
        SimpleTouchController leftTouch = Ui("TouchLeft", movingCanvas.transform).AddComponent<SimpleTouchController>();
        SimpleTouchController rightTouch = Ui("TouchRight", movingCanvas.transform).AddComponent<SimpleTouchController>();
        // InfoTouches reads both controllers and writes to its two texts, while
        // PlayerMoveController gets only the left one.
        InfoTouches info = Ui("InfoTouches", movingCanvas.transform).AddComponent<InfoTouches>();
        info.leftController = leftTouch;
        info.rightController = rightTouch;
        info.leftText = UiText("LeftText", info.transform);
        info.rightText = UiText("RightText", info.transform);
        PlayerMoveController mover = Ui("PlayerMove", movingCanvas.transform).AddComponent<PlayerMoveController>();
        mover.leftController = leftTouch;

        LoadingCanvas loadingCanvas = UiCanvas<LoadingCanvas>("LoadingCanvas");
        // The same loading text is handed to assetCotrollerCar as LoadingText further down.
        loadingCanvas.textLoading = UiText("LoadingText", loadingCanvas.transform);
        DebugCanvas debugCanvas = UiCanvas<DebugCanvas>("DebugCanvas");
        ConnectionErrorCanvas errorCanvas = UiCanvas<ConnectionErrorCanvas>("ConnectionErrorCanvas");

        PartImageCanvas partImageCanvas = UiCanvas<PartImageCanvas>("PartImageCanvas");
        partImageCanvas.WishListController = wishList;
        RawImage partImage = Ui("PartImage", partImageCanvas.transform).AddComponent<RawImage>();
        Image inready = Ui("Inready", partImageCanvas.transform).AddComponent<Image>();
        // Inready starts with its Image component disabled, while its object stays active.
        inready.enabled = false;

        // My page.
        MyPageCanvas myPage = UiCanvas<MyPageCanvas>("MyPageCanvas");
        Transform pagePanel = Ui("MyPagePanel", myPage.transform).transform;
        // The panel object and its four sub-panels are created here. The sub-panel RectTransform
        // arrays come from Rects with 5, 7, 5 and 3 entries.
        myPage.panel = pagePanel.gameObject;
        myPage.Panel_static = Ui("Panel_static", pagePanel).transform;
        myPage.staticUI = Rects(myPage.Panel_static, "Static", 5);
        // Only Static0 gets a RawImage.
        myPage.staticUI[0].gameObject.AddComponent<RawImage>();
        // ProfileText is created after Static0 to Static4, so it is child #5 of Panel_static.
        myPage.ProfileText = UiText("ProfileText", myPage.Panel_static);
        myPage.Panel_main = Ui("Panel_main", pagePanel).transform;
        myPage.mainUI = Rects(myPage.Panel_main, "Main", 7);
        myPage.Panel_savedata = Ui("Panel_savedata", pagePanel).transform;
        myPage.saveUI = Rects(myPage.Panel_savedata, "Save", 5);
        // Vetical_savedata is a child of Save4, the last save rect.
        myPage.Vetical_savedata = Ui("Vetical_savedata", myPage.saveUI[4]).transform;
        myPage.Panel_faq = Ui("Panel_faq", pagePanel).transform;
        myPage.faqUI = Rects(myPage.Panel_faq, "Faq", 3);
        myPage.AssetCotrollerCar = assetController;
        myPage.CameraHandler = camera.GetComponent<bl_CameraOrbit>();

        // The save canvas with its dialogs.
        SaveCanvas saveCanvas = UiCanvas<SaveCanvas>("SaveCanvas");
        Transform save = saveCanvas.transform;
        // select_tune lives on the SaveCanvas object. The two hold references to each other, and
        // both also reference the wish list and part controllers.
        select_tune selectTune = save.gameObject.AddComponent<select_tune>();
        saveCanvas.WishListController = wishList;
        saveCanvas.selectTune = selectTune;
        saveCanvas.PartController = partController;
        selectTune.WishListController = wishList;
        selectTune.saveCanvas = saveCanvas;
        selectTune.PartController = partController;
        selectTune.MypageCanvas = myPage;
        // recttransform is the save canvas's own RectTransform.
        selectTune.recttransform = save.GetComponent<RectTransform>();
        selectTune.Panel_script = Ui("Panel_script", save).GetComponent<RectTransform>();
        selectTune.Panel_scroll_snap = Ui("Panel_scroll_snap", selectTune.Panel_script).GetComponent<RectTransform>();
        // ScrollSnapRect sits on Panel_script and scrolls Panel_scroll_snap, its child.
        selectTune.Panel_script.gameObject.AddComponent<ScrollSnapRect>().content = selectTune.Panel_scroll_snap;
        selectTune.left = UiButton("left", save);
        selectTune.right = UiButton("right", save);
        selectTune.Label_PartCount = UiText("Label_PartCount", save);
        selectTune.Label_TotalPrice = UiText("Label_TotalPrice", save);
        selectTune.confirm_save = Ui("confirm_save", save).transform;
        selectTune.confirm_save_step_1 = Ui("confirm_save_step_1", selectTune.confirm_save).transform;
        selectTune.Edittext_slotname = Ui("Edittext_slotname", selectTune.confirm_save_step_1).AddComponent<InputField>();
        selectTune.confirm_save_step_2 = Ui("confirm_save_step_2", selectTune.confirm_save).transform;
        selectTune.confirm_buy = Ui("confirm_buy", save).transform;
        selectTune.confirm_buy_step_1 = Ui("confirm_buy_step_1", selectTune.confirm_buy).transform;
        selectTune.check = UiButton("check", selectTune.confirm_buy_step_1);
        selectTune.confirm_buy_step_2 = Ui("confirm_buy_step_2", selectTune.confirm_buy).transform;
        selectTune.Text_placeholder = UiText("Text_placeholder", selectTune.confirm_buy_step_2);
        selectTune.Text_email = UiText("Text_email", selectTune.confirm_buy_step_2);
        selectTune.confirm_buy_step_3 = Ui("confirm_buy_step_3", selectTune.confirm_buy).transform;
        selectTune.confirm_exit = Ui("confirm_exit", save).transform;
        selectTune.confirm_exit_step_1 = Ui("confirm_exit_step_1", selectTune.confirm_exit).transform;
        // The three dialogs are built active and hidden together here. Each step inside keeps its
        // own active state and shows as soon as its dialog is activated.
        foreach (Transform dialog in new Transform[] { selectTune.confirm_save, selectTune.confirm_buy, selectTune.confirm_exit })
        {
            dialog.gameObject.SetActive(false);
        }

        canvasManager.WheelController = wheelController;
        // CanvasList starts empty; the individual canvases are assigned only to their own fields
        // below.
        canvasManager.CanvasList = new List<basicCanvas>();
        canvasManager.mainCanvas = mainCanvas;
        canvasManager.movingCanvas = movingCanvas;
        canvasManager.myPageCanvas = myPage;
        canvasManager.saveCanvas = saveCanvas;
        canvasManager.loadingCanvas = loadingCanvas;
        canvasManager.debugCanvas = debugCanvas;
        canvasManager.connecionErrorCanvas = errorCanvas;
        canvasManager.partImageCanvas = partImageCanvas;
        canvasManager.MufflerControlCanvas = mufflerCanvas;
        canvasManager.SuspensionCanvas = suspensionCanvas;

        // Wire sets partController's private fields; the public ones that follow are plain
        // assignments.
        Wire(partController, "LoadingCircle", circle);
        Wire(partController, "ColorClickedToggleButtonActivated", colorButtonActivated.gameObject);
        Wire(partController, "ColorClickedToggleButton", colorButton.gameObject);
        Wire(partController, "gridLayoutWheelDetail", wheelGrid.transform);
        Wire(partController, "gridLayoutColorDetail", colorGrid.transform);
        Wire(partController, "Part_right_panel", partRightPanel.transform);
        partController.AssetCotrollerCar = assetController;
        partController._PlayerMoveController = mover;
        partController.CVM = canvasManager;
        partController.partImage = partImage;
        partController.WheelController = wheelController;
        partController.Color1 = colorSlots[0];
        partController.Color2 = colorSlots[1];
        partController.Color3 = colorSlots[2];
        partController.WishListController = wishList;
        partController.Color_right_panel = colorRightPanel.transform;
        partController.ColorPickerTester = picker;
        partController.WheelDetail = wheelDetail.transform;
        partController.ColorDetail = colorDetail.transform;
        partController.Inready = inready;
        partController.PaenlChangeShader = changeShader;
        partController.changeShader = true;

        // assetCotrollerCar gets both light images, the suspension and muffler sliders, the orbit
        // camera object and the other controllers.
        assetController.ImageLightOn = lightOn;
        assetController.ImageLightOff = lightOff;
        assetController._PlayerMoveController = mover;
        assetController.ColorPicker = picker;
        assetController.WishListController = wishList;
        assetController.LoadingText = loadingCanvas.textLoading;
        assetController.PartController = partController;
        assetController.canvasManager = canvasManager;
        assetController.orbitcamera = camera;
        assetController.slider = suspensionSlider;
        assetController.MufflerSlider = mufflerSlider;
        assetController.WheelController = wheelController;

        // level1's text is placed on the loading canvas, next to the loading text.
        level1.text = UiText("Level1Text", loadingCanvas.transform);
        // Debug is true exactly when Program received a level1.Debug extra, and CarName then holds
        // its value.
        level1.Debug = debugCar != null;
        level1.CarName = debugCar;
        level3.canvasManager = canvasManager;
        level3.AssetControllerCar = assetController;

        // Level1 and Level2 are private in MainScript and go through Wire; Level3 and the rest are
        // public.
        Wire(mainScript, "Level1", level1);
        Wire(mainScript, "Level2", level2);
        mainScript.Level3 = level3;
        mainScript.AssetControllerCar = assetController;
        mainScript.PartController = partController;
        mainScript.mainCanvas = mainCanvas;
        mainScript.canvasManager = canvasManager;
        mainScript.debugCanvas = debugCanvas;
        mainScript.movingCanvas = movingCanvas;
    }

    public static void BuildDebugScene()
    {
        // The debug scene holds only one object carrying DebugScript and none of the car scene's
        // objects.
        new GameObject("DebugScript").AddComponent<DebugScript>();
    }
}
