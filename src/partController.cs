/*
 * Builds and drives a car part-customization screen. Part objects made from asset-bundle
 * transforms go into the static Parts registry, and category panels get buttons that activate or
 * deactivate parts and keep the wish list in step. init must run first: it creates the category
 * lists, one panel per child of the tagged grid layout, and the color-category controller that the
 * later Find lookups depend on. Static selection fields written by click listeners drive the
 * color, wheel and shader panel logic. Wheels come from a REST service as separate asset bundles
 * and replace any wheel parts already registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Derives from MonoBehaviour, so Update runs each frame and the coroutines below (image, wheel
/// list and wheel download) can be started from this component.
/// </summary>
public class partController : MonoBehaviour {
	[SerializeField]
	LoadingCircle LoadingCircle;
	[SerializeField]
	GameObject ColorClickedToggleButtonActivated;
	[SerializeField]
	GameObject ColorClickedToggleButton;
	[SerializeField]
	Transform gridLayoutWheelDetail;
	[SerializeField]
	Transform gridLayoutColorDetail;
    [SerializeField]
    Transform Part_right_panel;
	/// <summary>
	/// Width and height in UI units of every part button; a tuning-part container is 50 wider (170
	/// by 120) to leave room for the magnify and cart buttons placed at x = 55.
	/// </summary>
	float width= 120;
	float height= 120;
	/// <summary>
	/// Set to true once downloadWheel has finished registering a new wheel.
	/// </summary>
	bool wheelLoad=false;
	float y_position = 0.4f;
    public float wheelMovement;
	public assetCotrollerCar AssetCotrollerCar;
	public PlayerMoveController _PlayerMoveController;
	public CanvasManager CVM;
    public RawImage partImage;

    /// <summary>
    /// The selection fields below are static, so every instance shares them; click listeners write
    /// them and the color and wheel panel methods read them.
    /// </summary>
    public static string selectedPartCategory;
    public static string selectedPart;
    public static string selectedWheelPartCategory;
    [Space(10f)]
    [Header("파트 컬러러블")]
    public static int selectedColorableNumber;
    /// <summary>
    /// Number of children whose name contains "colorable" under the selected part, as counted by
    /// colorCategoryInit; gridLayoutAddClickListener resets it to 1.
    /// </summary>
    public static int selectedPartColorableNumber;

    /// <summary>
    /// Keys are category names taken from "switch" children of active tuning parts, and each value
    /// equals its key; checkPartInsidePart rebuilds it on every call.
    /// </summary>
    Hashtable PartInsidePart= new Hashtable();

	public void refreshMaterial()
    {
        foreach (Part part in Parts)
        {
        }
    }
    public wheelController WheelController;


	//상세페이지 오른쪽 패널
	public GameObject Color1;
	public GameObject Color2;
	public GameObject Color3;

    //바퀴페이지(오른쪽패널 비활성화)
	public static bool WheelDetailPanelShow=false;
	public static bool ColorDetailPanelShow=false;
	
	public bottomRightColorCategoryPanelController BottomRightColorCategoryPanelController;

    /// <summary>
    /// These two constants are only compared for equality; colorPanelState holds one of them to
    /// record whether the color category panel is on screen.
    /// </summary>
    const int COLOR_PANEL_STATE_ACTIVE = 6000;
    const int COLOR_PANEL_STATE_INACTIVE = 6001;
    int colorPanelState = COLOR_PANEL_STATE_INACTIVE;
    /// <summary>
    /// Name of the wheel currently loaded. downloadWheel skips the download when asked for the same
    /// name, and a download error clears it so the same wheel can be retried.
    /// </summary>
    string preWheelName = string.Empty;
	public Hashtable priceCheckParts= new Hashtable();

    public AssetBundle assetBundle;
    public bottomRightPartCategoryPanelController bottomRightPartCategoryPanelController;
    public List<bottomRightPartCategoryPanel> bottomRightPartCategoryPanelList;
    public wishListController WishListController;
    public ScrollRect PartRightPanelScroll;
    public GameObject Color_button_activated;
    public GameObject Color_button;
    public Transform Color_right_panel;

    public ColorPickerTester ColorPickerTester;
    public List<string> localPartCategory;
    /// <summary>
    /// Static master registry of every registered Part, including child sub-parts created by
    /// AddPart and wheel corner parts. It is searched by category, type, head flag and name, and
    /// init replaces it with an empty list.
    /// </summary>
    public static List<Part> Parts;
    public List<string> carPartCategory;
    /// <summary>
    /// Filled in init; both lists feed part_category_panelANDcolor_category_panel_match to give
    /// those category panels a color category equal to their own name.
    /// </summary>
    public static List<string> exceptionPartCategory;
    public static List<string> sharePartCategory;

    public List<string> alphaPartCategory;
    private List<Part> partCategoryWheel;
    private List<Part> partCategory;

    public Transform WheelDetail;
    public Transform ColorDetail;
    public Image Inready;
    bool InReadyshow = false;
    public JSONObject WheelData;
    public List<GameObject> ColorableButtonList;
    public bool partPanelShowing = false;
    public bool changeShader = false;
    public bool showChangeShaderPanel = false;
    public GameObject PaenlChangeShader;
    public bool showMuffler = false;
    /// <summary>
    /// Gives each category in exceptionPartCategory and sharePartCategory (other than "normal") a
    /// color category named after itself; for example the "brake" panel gets color_category
    /// "brake". Find returns null when no panel has that name, so every listed category needs a
    /// matching child in the grid layout or this throws.
    /// </summary>
    public void part_category_panelANDcolor_category_panel_match()
    {
        foreach (string i in exceptionPartCategory)
        {
            if (i != "normal")
            {
                bottomRightPartCategoryPanel temp_panel = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == i);
                temp_panel.color_category = i;
            }
        }
        foreach (string i in sharePartCategory)
        {
            if (i != "normal")
            {
                bottomRightPartCategoryPanel temp_panel = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == i);
                temp_panel.color_category = i;
            }
        }
    }
    /// <summary>
    /// Points the panels for "tint" and "led" at the shared "alpha" color category. init calls this
    /// after the method above, so a category listed in both groups would end up with "alpha".
    /// </summary>
    public void part_category_panelANDalpha_category_panel_match()
    {
        foreach (string i in alphaPartCategory)
        {
            bottomRightPartCategoryPanel temp_panel = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == i);
            temp_panel.color_category = "alpha";
        }
    }
    /// <summary>
    /// The order matters. The category lists are filled before the panel list is built, and
    /// partCategoryPanelInstantiate must run before the two match methods because they Find panels
    /// in that list. Click listeners are only attached when the asset bundle is not being reloaded,
    /// so a second init does not stack another listener on each button. Both detail panels start
    /// hidden.
    /// </summary>
    public void init(AssetBundle assetBundle)
    {
        this.assetBundle = assetBundle;
        WheelController.Init();
        exceptionPartCategory = new List<string>();
        exceptionPartCategory.AddRange(new string[] { "wheel" });
        sharePartCategory = new List<string>();
        sharePartCategory.AddRange(new string[] { "brake", "grill" });
        // Needs a GameObject tagged "ColorRightPanel"; FindGameObjectWithTag returns null when
        // none exists, and GetComponent on it then throws.
        Transform right_panel = GameObject.FindGameObjectWithTag("ColorRightPanel").GetComponent<Transform>();
        BottomRightColorCategoryPanelController = new bottomRightColorCategoryPanelController(right_panel,ColorPickerTester,WheelController, WishListController);
        PartRightPanelScroll = Part_right_panel.GetComponent<ScrollRect>();

        // These are replaced rather than cleared. Parts is static, so a repeated init drops every
        // part registered before it.
        bottomRightPartCategoryPanelList = new List<bottomRightPartCategoryPanel>();
        priceCheckParts = new Hashtable();
        Parts = new List<Part>();
        localPartCategory = new List<string>();
        carPartCategory = new List<string>();


        alphaPartCategory = new List<string>();
        alphaPartCategory.AddRange(new string[] { "tint","led" });

        partCategoryPanelInstantiate();
        
        MyLog.MyLogger.LogRed(MainScript.LoadAssetbundle_again + "");
        if (!MainScript.LoadAssetbundle_again)
        {
            wheelDetailLayoutAddClickListener();
            colorDetailLayoutAddClickListener();
        }
        part_category_panelANDcolor_category_panel_match();
        part_category_panelANDalpha_category_panel_match();
        WheelDetail.gameObject.SetActive(false);
        ColorDetail.gameObject.SetActive(false);
        if (!MainScript.LoadAssetbundle_again)
        {
            AddClickListener();
        }
    }
    /// <summary>
    /// Wires the activated and the plain color button to the same toggle, so either face of the
    /// button flips the panel state. The activated face starts hidden, leaving the plain one
    /// visible.
    /// </summary>
    public void AddClickListener()
    {
        Color_button_activated = this.ColorClickedToggleButtonActivated;
        Color_button_activated.SetActive(false);
        Color_button = this.ColorClickedToggleButton;
        Color_button_activated.GetComponent<Button>().onClick.AddListener(() => {
            Color_clicked_toggle();
        });
        Color_button.GetComponent<Button>().onClick.AddListener(() => {
            Color_clicked_toggle();
        });
    }
    /// <summary>
    /// Recomputes which "normal" parts an active tuning part hides. It keeps the previous map, then
    /// rebuilds it from every activated part of type "part": each child named with "switch" adds
    /// the second underscore token as a category. Next it re-activates the normal part of every
    /// category in the old map and deactivates the normal part of every category in the new map.
    /// Because reactivation runs first, a category found in both maps ends up inactive. Example: an
    /// active part with child "switch_grill" adds "grill", and the normal grill is turned off until
    /// that part is deselected.
    /// </summary>
    public void checkPartInsidePart()
    {
        Hashtable temp = (Hashtable)PartInsidePart.Clone();
        PartInsidePart.Clear();
        MyLog.MyLogger.LogGreen("checkPartInsidePart called");
        int checkInt = 0;
        foreach (Part part in partController.Parts.FindAll(item => item.activated == true && item.partType == "part"))
        {
            
            Debug.Log(checkInt++);
            foreach (Transform child in part.partAsset)
            {
                Debug.Log(child.name);
                if (child.name.Contains("switch")&& !PartInsidePart.ContainsKey(part.partAsset.name))
                {
                    Debug.Log(child.name);
                    // Splits on the underscore character and takes the second token; a name with
                    // no underscore has no index 1 and throws.
                    string tuning_part_name = child.name.Split("_"[0])[1];
                    if (!PartInsidePart.ContainsKey(tuning_part_name))
                    {
                        PartInsidePart.Add(tuning_part_name, tuning_part_name);
                    }
                }
                
            }
        }
        foreach (string i in temp.Keys)
        {
            string partCategory = i;
            MyLog.MyLogger.Log("요거 켜줌" + temp[i]);
            // Find returns null when the category has no part of type "normal", so every category
            // named by a switch child needs one or activatePart throws.
            partController.Parts.Find(item => item.partCategory == partCategory && item.partType == "normal").activatePart();
        }
        foreach (string i in PartInsidePart.Keys)
        {
            string partCategory = i;
            MyLog.MyLogger.Log("요거 꺼줌" + temp[i]);
            partController.Parts.Find(item => item.partCategory == partCategory && item.partType == "normal").inactivatePart();

        }
        foreach (string i in PartInsidePart.Keys)
        {
            Debug.Log(i + ":" + PartInsidePart[i]);
        }
    }

    /// <summary>
    /// Registers a flare part through AddPart without creating any button for it.
    /// </summary>
    public void AddFlarePart(Part part)
    {
        AddPart(part);
    }
    /// <summary>
    /// Marks the part active and, when a panel exists for its category, adds one button with the
    /// shared "normal parts" sprite, but only when Parts holds no part with that name yet. The
    /// check runs before AddPart adds this one, so only the first part of a given name gets a
    /// button. Without a matching panel, the second underscore token of the asset name is recorded
    /// in carPartCategory instead.
    /// </summary>
    public void AddNormalPart(Part part)
    {
        part.activated = true;
        if (bottomRightPartCategoryPanelList.FindIndex(item => item.panel.name == part.partCategory) != -1)
        {
            if (Parts.FindIndex(item => item.partName == part.partName) == -1)
            {
                GameObject button = new GameObject();
                button.name = part.partName + "_button";
                button.AddComponent<RectTransform>();
                button.AddComponent<Button>();
                bottomRightPartCategoryPanel tempPanel = bottomRightPartCategoryPanelList.Find(item => item.panel.name == part.partCategory); button.transform.SetParent(tempPanel.panel.transform);
                button.AddComponent<HorizontalLayoutGroup>();
                button.AddComponent<Image>();
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainCanvas/normal parts");
                button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button.GetComponent<RectTransform>().SetParent(button.transform);
                button.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                // Selecting a normal part deactivates every head part in its category, activates
                // the head parts with this name, and removes the category from the wish list,
                // since a normal part has nothing to buy. It then repositions the exhaust for
                // mufflers and recomputes the switch-hidden parts.
                button.GetComponent<Button>().onClick.AddListener(() => {
                    Debug.Log(part.partName);
                    Debug.Log(part.partType);
                    selectedPart = part.partAsset.name;
                    foreach(Part item in Parts.FindAll(item=>item.partCategory == part.partCategory&&item.head==true))
                    {
                        item.inactivatePart();
                    }
                    foreach (Part item in Parts.FindAll(item => item.partName == part.partName&&item.partCategory == part.partCategory&&item.head==true))
                    {
                        item.activatePart();

                    }
                    WishListController.wishListPart.RemoveAll(item => item.partCategory == part.partCategory);


                    WishListController.refresh();
                    if (selectedPartCategory == "muffler")
                    {
                        _PlayerMoveController.setTransform();
                    }
                    checkPartInsidePart();
                });

                // Resizes the category panel after each new button so its scroll area fits the
                // content.
                tempPanel.resize_panel();
            }
            AddPart(part);
        }
        else
        {
            string temp = part.partAsset.name.Split("_"[0])[1];
            AddCarPartCategory(temp);
            AddPart(part);
        }

    }
    /// <summary>
    /// Adds a purchasable tuning part, which starts inactive. Its button is built only when its
    /// category has a panel and the asset bundle holds a sprite named like the part asset, unless
    /// showUnregisteredPart is set; LoadAsset returns null for a missing name. The 170 by 120
    /// container holds the select button shifted to x = -25, a magnify button at (55, -18) and a
    /// cart button at (55, 20). A category with no panel is only logged.
    /// </summary>
    public void AddTuningPart(Part part)
    {
        if (bottomRightPartCategoryPanelList.FindIndex(item => item.panel.name == part.partCategory) != -1)
        {
            Sprite tempSprite = assetBundle.LoadAsset<Sprite>(part.partAsset.name);
            if (tempSprite != null||MainScript.showUnregisteredPart)
            {
                part.activated = false;

                bottomRightPartCategoryPanel tempPanel = bottomRightPartCategoryPanelList.Find(item => item.panel.name == part.partCategory);
                //바로 구매하기
                GameObject buttonPanel = new GameObject();
                buttonPanel.AddComponent<RectTransform>();
                buttonPanel.transform.SetParent(tempPanel.panel.transform); buttonPanel.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                buttonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 50, height);



                GameObject button = new GameObject();

                button.AddComponent<RectTransform>();
                button.AddComponent<Button>();
                button.transform.SetParent(buttonPanel.transform);
                // The select button acts as a toggle. selectedPart is left alone while the wheel
                // category is selected. A price of 0 changes no part and only refreshes the wish
                // list. If this exact head part is already active, clicking it turns the category
                // off, re-activates the category's "normal" parts and puts them in the wish list.
                // Otherwise every head part in the category is swapped for this one, and the wish
                // list holds just this part for the category.
                button.GetComponent<Button>().onClick.AddListener(() => {
                    if (selectedPartCategory != "wheel")
                    {
                        selectedPart = part.partAsset.name;
                    }
                    if (part.price != 0)
                    {
                        //여기서 선택한 거 activate해줌 이간에
                        int index = Parts.FindIndex(item => item.partName == part.partName && item.partCategory == part.partCategory && item.head == true && item.activated == true);
                        Debug.Log(index);
                        if (index != -1)
                        {
                            foreach (Part item in Parts.FindAll(item => item.partCategory == part.partCategory && item.head == true))
                            {
                                item.inactivatePart();
                            }
                            WishListController.wishListPart.RemoveAll(item => item.partCategory == part.partCategory);
                            foreach (Part item in Parts.FindAll(item => item.partCategory == part.partCategory && item.partType == "normal"))
                            {
                                Debug.Log(item.partName);
                                Debug.Log(item.partType);
                                item.activatePart();
                                WishListController.wishListPart.Add(item);
                            }
                        }
                        else
                        {
                            foreach (Part item in Parts.FindAll(item => item.partCategory == part.partCategory && item.head == true))
                            {
                                item.inactivatePart();
                            }

                            foreach (Part item in Parts.FindAll(item => item.partName == part.partName && item.partCategory == part.partCategory && item.head == true))
                            {
                                item.activatePart();

                            }
                            WishListController.wishListPart.RemoveAll(item => item.partCategory == part.partCategory);
                            WishListController.wishListPart.Add(part);
                        }



                    }
                    WishListController.refresh();
                    if (selectedPartCategory == "muffler")
                    {
                        _PlayerMoveController.setTransform();
                    }
                    checkPartInsidePart();
                });

                button.AddComponent<Image>();
                button.GetComponent<Image>().sprite = assetBundle.LoadAsset<Sprite>(part.partAsset.name);
                button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                button.GetComponent<RectTransform>().anchoredPosition = new Vector2(-25, 0);

                //이미지 확인하기
                GameObject button2 = new GameObject();
                button2.AddComponent<RectTransform>();
                button2.AddComponent<Button>();
                button2.transform.SetParent(buttonPanel.transform);
                //이미지 호출
                button2.GetComponent<Button>().onClick.AddListener(() => {
                    Debug.Log(part.imgUrl);
                    StartCoroutine(getImg(part.imgUrl));
                });

                button2.AddComponent<Image>();
                button2.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainCanvas/magnify");
                button2.GetComponent<Button>().targetGraphic = button2.GetComponent<Image>();
                button2.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button2.GetComponent<RectTransform>().SetParent(buttonPanel.transform);
                button2.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, -18);
                button2.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 30);

                //위시리스트 담기
                GameObject button3 = new GameObject();
                button3.AddComponent<RectTransform>();
                button3.AddComponent<Button>();
                button3.transform.SetParent(buttonPanel.transform);
                // Does the same as the select button's switch-to branch but never toggles off: the
                // category's head parts are replaced by this one and the wish list keeps only this
                // part for the category. A free part (price 0) is ignored.
                button3.GetComponent<Button>().onClick.AddListener(() => {



                    Debug.Log(part.price);
                    if (part.price != 0)
                    {
                        //여기서 선택한 거 activate해줌 이간에


                        foreach (Part item in Parts.FindAll(item => item.partCategory == part.partCategory && item.head == true))
                        {
                            item.inactivatePart();
                        }

                        foreach (Part item in Parts.FindAll(item => item.partName == part.partName && item.partCategory == part.partCategory && item.head == true))
                        {
                            item.activatePart();

                        }
                        WishListController.wishListPart.RemoveAll(item => item.partCategory == part.partCategory);
                        WishListController.wishListPart.Add(part);
                        WishListController.refresh();
                    }

                });

                button3.AddComponent<Image>();
                button3.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainCanvas/cart");
                button3.GetComponent<Button>().targetGraphic = button3.GetComponent<Image>();
                button3.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                button3.GetComponent<RectTransform>().SetParent(buttonPanel.transform);
                button3.GetComponent<RectTransform>().anchoredPosition = new Vector2(55, 20);
                button3.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 30);
                tempPanel.resize_panel();

                AddPart(part);
            }
        }

        else
        {
            Debug.Log(part.partCategory+":error");
        }
    }
    /// <summary>
    /// Opens the part image canvas and shows the Inready indicator, which Update hides once the
    /// one-second timer runs out. It then yields one frame and downloads the image. With a null URL
    /// only the indicator appears. The download loads into a placeholder 4 by 4 texture that then
    /// becomes partImage's texture.
    /// </summary>
    public IEnumerator getImg(string imgUrl = null)
    {
        MyLog.MyLogger.Log("show image");
        CVM.showPartImageCanvas();
        // Resets the countdown before enabling the indicator, so each request shows it for a full
        // second even when an earlier one is still counting.
        time = 1f;
        Inready.enabled = true;
        InReadyshow = true;
        yield return true;
        if (imgUrl == null) yield break;
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        using (WWW www = new WWW(imgUrl))
        {
            yield return www;
            www.LoadImageIntoTexture(tex);
            partImage.texture = tex;
        }
    }
    float time = 1f;
    /// <summary>
    /// Counts the indicator's second down with frame time; at 60 frames per second it disappears
    /// after about 60 frames. Zoom runs on every frame, so the image scale is re-applied even while
    /// the image canvas is hidden.
    /// </summary>
    void Update()
    {
        if (InReadyshow)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                Inready.enabled = false;
                InReadyshow = false;
            }
        }
        Zoom(Input.GetAxis("Mouse ScrollWheel"));
    }
    float currentScale = 0.3f;
    float maxScale = 2f; 
    float minScale= 0.3f;
  

    /// <summary>
    /// Adds a third of the scroll-wheel delta to the scale and clamps it between 0.3 and 2.
    /// Example: a delta of 0.15 raises 0.3 to 0.35. A delta of 0 re-applies the current scale
    /// unchanged.
    /// </summary>
    void Zoom(float increment)
    {
        currentScale += increment/ 3;
        if (currentScale >= maxScale)
        {
            currentScale = maxScale;
        }
        else if (currentScale <= minScale)
        {
            currentScale = minScale;
        }
        partImage.rectTransform.localScale = new Vector2(currentScale, currentScale);
    }
    /// <summary>
    /// Resets the stored scale to the minimum, which the next Update applies through Zoom,
    /// re-centres the image and clears its texture before returning to the main canvas.
    /// </summary>
    public void offPartImg()
    {
        currentScale = minScale;
        partImage.rectTransform.anchoredPosition = new Vector2(0, 0);
        partImage.GetComponent<RawImage>().texture = null;
        CVM.showMainCanvas();
    }
    /// <summary>
    /// Registers a wheel part directly in Parts without AddPart's recursion, marking it as a head
    /// when its asset name contains "wheel". When the asset has exactly four children, each Front
    /// or Rear corner is handed to the car asset controller and its grandchildren are registered
    /// through the overload below.
    /// </summary>
    public void AddWheelPart(Part part)
    {
        if (bottomRightPartCategoryPanelList.FindIndex(item => item.panel.name == part.partCategory) != -1)
        {
            if(part.partAsset.name.Contains("wheel")){
                part.head=true;
            }
            Parts.Add(part);
            Transform item = part.partAsset.transform;
            if (item.childCount == 4)
            {
                foreach (Transform item2 in item)
                {
                    if (item2.name.Contains("Front") || item2.name.Contains("Rear"))//바퀴 어디에 붙일건지
                    {
                        AssetCotrollerCar.addPart(item2.gameObject);
                        AddWheelPart(item2, item2.name);
                    }
                }
            }
        }



        else
        {
            Debug.Log(part.partCategory + ":error");
        }
    }
    /// <summary>
    /// Registers a part and, recursively, a Part for every descendant transform, so each transform
    /// in the hierarchy becomes one entry. &amp;&amp; binds tighter than ||: a part is a head when
    /// its first underscore token contains "part" or "normal" and its category is not "wheel", or
    /// when that token contains "wheel". Children inherit name and type. Example: "part_spoiler_A"
    /// with child "switch_grill" holding "colorable" gives a spoiler head, a non-head
    /// "switch_grill" part in spoiler, and a colorable part in category "grill".
    /// </summary>
    public void AddPart(Part part)
    {
        if ((part.partAsset.name.Split('_')[0].Contains("part") || part.partAsset.name.Split('_')[0].Contains("normal")) &&  part.partCategory!="wheel" || part.partAsset.name.Split('_')[0].Contains("wheel"))
        {
            part.head = true;
        }
        else
        {
            part.head = false;
        }
        Parts.Add(part);
        Transform item = part.partAsset.transform;
        if (item.childCount != 0)
        {
            foreach (Transform subItem in item)
            {
                // subItem.parent is the current part's own transform, so this tests whether the
                // current asset's name contains "switch"; if so, the children are filed under the
                // category named by its second underscore token.
                if (subItem.parent.name.Contains("switch"))
                {
                    string tuning_part_name = subItem.parent.name.Split("_"[0])[1];//튜닝파트 이름
                    Part partPart = new Part(part.partName, tuning_part_name, part.partType, subItem);

                    // Children named exactly "colorable", "colorable2" or "colorable3" get the
                    // matching flag; any other name is registered with no color flag. Every branch
                    // recurses into the child.
                    if (subItem.name == "colorable")
                    {
                        partPart.colorable = true;
                        AddPart(partPart);
                    }
                    else if (subItem.name == "colorable2")
                    {
                        partPart.colorable2 = true;
                        AddPart(partPart);
                    }
                    else if (subItem.name == "colorable3")
                    {
                        partPart.colorable3 = true;
                        AddPart(partPart);
                    }
                    else
                    {
                        AddPart(partPart);
                    }
                   
                    


                }
                else
                {
                    Part newPart = new Part(part.partName, part.partCategory, part.partType, subItem);
                    if (subItem.name == "colorable")
                    {
                        newPart.colorable = true;
                        AddPart(newPart);
                    }
                    else if (subItem.name == "colorable2")
                    {
                        newPart.colorable2 = true;
                        AddPart(newPart);
                    }
                    else if (subItem.name == "colorable3")
                    {
                        newPart.colorable3 = true;
                        AddPart(newPart);
                    }
                    else
                    {
                        AddPart(newPart);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Walks two levels below a wheel corner. Each grandchild becomes a colorable "wheel" Part
    /// named after itself, whose category is its parent's name and whose field1 records the corner
    /// name (for example "FrontL"). It is added to both the static wheelController.PartsWheel and
    /// Parts.
    /// </summary>
    public void AddWheelPart(Transform part, string position)
    {
        if (part.childCount != 0)
        {
            foreach (Transform subPart in part)
            {
                
                if (subPart.childCount != 0)
                {
                    foreach (Transform subItem in subPart)
                    {
                        Part wheelPart = new Part(subItem.name, subPart.name, "wheel", subItem);
                        wheelPart.field1 = position;
                        wheelPart.colorable = true;
                        wheelController.PartsWheel.Add(wheelPart);
                        Parts.Add(wheelPart);

                    }
                }
            }
        }

    }
    public void PanelOff()
    {
        Part_right_panel.gameObject.SetActive(false);
    }
    public void PanelOn()
    {
        Part_right_panel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Creates one part category panel per child of the object tagged "partCategoryGridLayout",
    /// named after that child. Later lookups match these names against category names and the
    /// clicked button's name.
    /// </summary>
    public void partCategoryPanelInstantiate()
    {
        Transform gridLayout = GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform;
        foreach (Transform child in gridLayout)
        {
            bottomRightPartCategoryPanelList.Add(new bottomRightPartCategoryPanel(Part_right_panel, child.name));
        }
    }
    public void resizePartCategoryPanels()
    {
        foreach (bottomRightPartCategoryPanel p in bottomRightPartCategoryPanelList)
        {
            p.resize_panel();
        }
    }
    /// <summary>
    /// Starts the wheel category and wheel list coroutines side by side and calls levelUp at once,
    /// without waiting for either to finish.
    /// </summary>
    public void Test()
    {
        this.StartCoroutine(getWheelCategory());
        this.StartCoroutine(getWheelList());
        scene.levelUp();
    }
    /// <summary>
    /// Destroys the car prefab child named by the car's default_wheel when that name is not empty;
    /// Transform.Find returns null when no such child exists, and reading gameObject then throws.
    /// </summary>
    public void RemoveWheel(){
        Debug.Log(level3.CarData["default_wheel"].str);
          if(level3.CarData["default_wheel"].str !=string.Empty){
                    Destroy(
                    AssetCotrollerCar.assetbundlePrefab.transform.Find(level3.CarData["default_wheel"].str).gameObject
                    );
            }
    }
    /// <summary>
    /// Runs only when setPosition is the string "true". It waits a frame at a time until the
    /// request callback fills CategoryData; there is no timeout, so a callback that never arrives
    /// keeps it waiting. Each category is inserted by its own coroutine. Hiding the category panels
    /// and resizing the part panels happen whether or not the request ran.
    /// </summary>
    public IEnumerator getWheelCategory()
    {
        if (carData.setPosition == "true")
        {
            JSONObject CategoryData = null;
            StartCoroutine(new restClient().requestCarGet((string str) =>
            {
                CategoryData = new JSONObject(str);
            }, "wheel/get_wheel_category"));
            while (CategoryData == null)
            {
                yield return null;
            }
            wheelGridLayoutAddCount(CategoryData.Count);
          
            foreach (JSONObject child in CategoryData.list)
            {
                StartCoroutine(InsertCategory(child));
            }
        }
        WheelController.categoryPanelsOff();

        resizePartCategoryPanels();

    }
    /// <summary>
    /// Requests the wheels for the user's car and waits for the callback to fill WheelData. Two
    /// passes are made so the default wheel's insertion is started before all the others.
    /// </summary>
    public IEnumerator getWheelList()
    {
        if (carData.setPosition == "true")
        {
            Hashtable table = new Hashtable { { "car_name", user.CarName } };
            StartCoroutine(new restClient().requestCar((string str) =>
            {
                WheelData = new JSONObject(str);
            }, "wheel/get_wheel", table));
            while (WheelData == null)
            {
                yield return null;
            }
            wheelGridLayoutAddCount(WheelData.Count);
            foreach (JSONObject child in WheelData.list)
            {
                Debug.Log(child);
                if (child["wheel_name"].str == level3.CarData["default_wheel"].str)
                {
                    StartCoroutine(InsertWheel(child));
                }
            }
            foreach (JSONObject child in WheelData.list)
            {
                if (child["wheel_name"].str != level3.CarData["default_wheel"].str)
                {
                    StartCoroutine(InsertWheel(child));
                }
            }
        }
        resizePartCategoryPanels();
        Debug.Log(wheelController.PartsWheel.Count);
    }
    /// <summary>
    /// Runs addCategory as a coroutine on WheelController itself, so it belongs to that object, and
    /// adds a wheel panel named after category_name.
    /// </summary>
    IEnumerator InsertCategory(JSONObject child)
    {
        WheelController.StartCoroutine(WheelController.addCategory(child));
        WheelController.addPanel(child["category_name"].str);
        yield return true;
    }
    /// <summary>
    /// Looks up the wheel category panel named by the wheel's category_name; Find returns null when
    /// that category has not been inserted yet, and addWheel on it then throws.
    /// </summary>
    IEnumerator InsertWheel(JSONObject child)
    {
        this.StartCoroutine(WheelController.wheelCategoryPanels.Find(item => item.panel.name == child["category_name"].str).addWheel(this, child));
        yield return true;
    }
    public void test()
    {
        Debug.Log("test");
    }
    /// <summary>
    /// Downloading the wheel that is already loaded only starts and ends the spinner. For a new
    /// wheel it resets scale and position, removes the old wheel parts, and then fetches the bundle
    /// through the cache keyed by asset_version. It places the four corners from the car data and
    /// registers the wheel and its corner parts. The using declaration disposes the WWW at the end
    /// of the if block, on the throw path too.
    /// </summary>
    public IEnumerator downloadWheel(JSONObject child)
    {
        Debug.Log(child);
        LoadingCircle.start();
        string WheelBundleURL = "http://" + child["file_url"].str; string WheelBundleImgURL = "http://" + child["img_url"].str;
        string WheelAssetName = child["wheel_name"].str;
        if (preWheelName != WheelAssetName)
        {
            WheelController.setWheelScaleDefault();
            WheelController.setWheelPositionDefault();
            DestroyWheel();
            preWheelName = WheelAssetName;
            using WWW wwwWheel = WWW.LoadFromCacheOrDownload(WheelBundleURL, int.Parse(child["asset_version"].ToString()));
            while (!wwwWheel.isDone)
            {
                Debug.Log(("바퀴" + wwwWheel.progress * 100 + ""));
                yield return null;
            }
            // On error the stored name is cleared so the same wheel can be requested again, the
            // spinner is hidden, and the exception ends the coroutine.
            if (wwwWheel.error != null)
            {
                preWheelName = string.Empty;
                LoadingCircle.end();
                throw new System.Exception("Wheel WWW download had an error:" + wwwWheel.error);
            }
            AssetBundle assetbundleWheel = wwwWheel.assetBundle;
            GameObject wheelPrefab = null;

            Debug.Log("방향" + child["movement"].str);
            // Invariant culture makes "0.5" parse with a dot as the decimal separator whatever the
            // device locale; the same applies to the corner coordinates below.
            wheelMovement = float.Parse(child["movement"].str, CultureInfo.InvariantCulture);
            Debug.Log(wheelMovement);
            wheelPrefab = assetbundleWheel.LoadAsset<GameObject>(child["wheel_name"].str);
            GameObject WheelPrefab = Instantiate(wheelPrefab);
            WheelPrefab.name= child["wheel_name"].str;
            WheelPrefab.transform.SetParent(AssetCotrollerCar.assetbundlePrefab.transform);

            Debug.Log(float.Parse(level3.CarData["FrontLX"].str, CultureInfo.InvariantCulture));
            // The corner children FrontL, FrontR, RearL and RearR are moved to world positions
            // read from the car data, so the wheel fits each car body whatever the prefab's own
            // layout.
            foreach (Transform child_2 in WheelPrefab.transform)
            {
               if (child_2.name == "FrontL")
                {
                    child_2.transform.position = new Vector3(float.Parse(level3.CarData["FrontLX"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["FrontLY"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["FrontLZ"].str, CultureInfo.InvariantCulture));
                }
              if (child_2.name == "FrontR")
                {
                    child_2.transform.position = new Vector3(float.Parse(level3.CarData["FrontRX"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["FrontRY"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["FrontRZ"].str, CultureInfo.InvariantCulture));
                }
                if (child_2.name == "RearL")
                {
                    child_2.transform.position = new Vector3(float.Parse(level3.CarData["RearLX"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["RearLY"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["RearLZ"].str, CultureInfo.InvariantCulture));
                }
                if (child_2.name == "RearR")
                {
                    child_2.transform.position = new Vector3(float.Parse(level3.CarData["RearRX"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["RearRY"].str, CultureInfo.InvariantCulture), float.Parse(level3.CarData["RearRZ"].str, CultureInfo.InvariantCulture));
                }
            }
            string partCategory = "wheel";
            string partName = "wheel";
            string partType = "wheel";
            Part Wheel = new Part(partName, partCategory, partType, WheelPrefab.transform);
            Wheel.imgUrl = WheelBundleImgURL;
            Wheel.assetbundle = assetbundleWheel;
            // AddPart recomputes head from the asset name, so this stays true only when the wheel
            // name's first underscore token contains "wheel"; otherwise the category "wheel" makes
            // it false.
            Wheel.head = true;
            Debug.Log(Wheel.partAsset.name);
            Debug.Log(Wheel.head);
            AddPart(Wheel);

            Transform item = Wheel.partAsset.transform;
            // Exactly four children are expected, one per corner; any other count skips attaching
            // the corners and registering their sub-parts.
            if (item.childCount == 4)
            {
                foreach (Transform item2 in item)
                {
                    if (item2.name.Contains("Front") || item2.name.Contains("Rear"))//바퀴 어디에 붙일건지
                    {
                        Debug.Log(item2);
                        AssetCotrollerCar.addPart(item2.gameObject);
                        AddWheelPart(item2, item2.name);
                    }
                }
            }

            // Runs only after all wheel parts are in PartsWheel and Parts, so the wheel controller
            // starts from the new set.
            WheelController.wheelCategoryInit();
            wheelLoad = true;

        }


        LoadingCircle.end();
    }
    /// <summary>
    /// Destroys the object of every part in category "wheel" and unloads any bundle it holds
    /// together with the objects loaded from it. The corner sub-parts have other categories but
    /// type "wheel", so the type filter removes them from Parts, and their objects go with the
    /// destroyed hierarchy. PartsWheel is emptied as well.
    /// </summary>
    public void DestroyWheel()
    {
        foreach (Part item in partController.Parts.FindAll(item => item.partCategory == "wheel"))
        {
            Destroy(item.partAsset.gameObject);
            if (item.assetbundle != null)
            {

                item.assetbundle.Unload(true);
            }

        }
        partController.Parts.RemoveAll(item => item.partType == "wheel");
        wheelController.PartsWheel.Clear();
    }
    //DetailPartPanel
    public void gridLayoutAddClickListener()
    {
        Transform gridLayout = GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform;
    
        foreach(Transform child in gridLayout)
        {
            Button b = child.GetComponent<Button>();
            b.onClick.AddListener(() =>
            {
                WheelController.setDefaultPanel();
                partPanelShowing = true;




                // The three checks run one after another on state that each toggle may change, so
                // a later check sees the result of an earlier toggle.
                if (colorPanelState == COLOR_PANEL_STATE_ACTIVE)
                {
                    Color_clicked_toggle();
                }
                if (ColorDetailPanelShow)
                {
                    Color_clicked_toggle();
                }
                if (WheelDetailPanelShow)
                {
                    Color_clicked_toggle();
                }



                foreach (bottomRightPartCategoryPanel panel in bottomRightPartCategoryPanelList)
                {
                    panel.panel.SetActive(false);
                }
                // Clicking a Button makes it the EventSystem's selected object, so the category is
                // the clicked button's name; each button must be named exactly like its category.
                selectedPartCategory = EventSystem.current.currentSelectedGameObject.name;
                if(selectedPartCategory== "muffler")
                {
                    CVM.showMufflerControlCanvas();
                    showMuffler = true;
                }
                else
                {
                    CVM.offMufflerControlCanvas();
                    showMuffler = false;
                }
                selectedPart = string.Empty;
                selectedPartColorableNumber = 1;
                selectedColorableNumber = 1;

                // The brake category preselects a fixed default brake asset so colorCategoryInit
                // can count its colorable regions at once.
                if (selectedPartCategory == "brake")
                {
                    selectedPart = "normal_brake_기본";
                    colorCategoryInit();
                }
                foreach (Transform child2 in gridLayout)
                {
                    if (child2.GetComponent<Button>().name == selectedPartCategory)
                    {
                        child2.GetComponent<Image>().color = new Color32(0, 107, 255, 255);
                    }
                    else
                    {
                        child2.GetComponent<Image>().color = new Color(255, 255, 255, 255);

                    }
                }
                bottomRightPartCategoryPanelList.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).panel.SetActive(true);
                PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).recttransform; 
            });
        }
    }
    /// <summary>
    /// For each category, counts head parts of type "part" and, when the count is not zero, adds a
    /// 20 by 20 badge at (70.6, 11.1) using the sprite at "MainCanvas/partCount/" plus the count. A
    /// count of 3 loads "MainCanvas/partCount/3", so a sprite must exist for each count that can
    /// occur. Each call adds another badge.
    /// </summary>
    public void gridLayoutAddCount()
    {
        Transform gridLayout = GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform;
        foreach (Transform child in gridLayout)
        {
                int temp = Parts.FindAll(item => item.partCategory == child.name && item.partType == "part" && item.head== true).Count;

                foreach(Part tempS in Parts.FindAll(item => item.partCategory == child.name && item.partType == "part" && item.head == true))
                {
                    Debug.Log(tempS.partAsset.name);
                }
                Debug.Log(child.name+":"+temp);
                if (temp!=0)
                {
                    GameObject count = new GameObject();
                    count.AddComponent<RectTransform>();
                    count.AddComponent<Button>();
                    count.transform.SetParent(child.transform);
                    count.AddComponent<Image>();

                    count.GetComponent<Image>().sprite = Resources.Load<Sprite>("MainCanvas/partCount/" + temp);
                    count.GetComponent<Button>().targetGraphic = count.GetComponent<Image>();
                    count.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    count.GetComponent<RectTransform>().SetParent(child.transform);
                    count.GetComponent<RectTransform>().anchoredPosition = new Vector2(70.6f, 11.1f);
                    count.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 20);
                }
        }
    }
    public void wheelGridLayoutAddCount(int number)
    {
        Transform gridLayout = GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform;
        foreach (Transform child in gridLayout)
        {
            if (child.name == "wheel")
            {
            }
        }
    }
    /// <summary>
    /// Each wheel sub-category button records its name as the selected wheel category, marks the
    /// wheel detail panel open and opens the color category panel. It then hides the shader panel
    /// and color picker, highlights itself in blue and lets WheelController apply the chosen
    /// sub-category.
    /// </summary>
    public void wheelDetailLayoutAddClickListener()
    {
        Transform gridLayout = gridLayoutWheelDetail.transform;

        foreach (Transform child in gridLayout)
        {
            Button b = child.GetComponent<Button>();
            b.onClick.AddListener(() =>
            {
                selectedWheelPartCategory = EventSystem.current.currentSelectedGameObject.name;
                WheelDetailPanelShow = true;
          
                wheelCategoryClicked();
                offChangeShader();
              this.ColorPickerTester.panelOff();

                foreach (Transform child2 in gridLayout)
                {
                    if (child2.GetComponent<Button>().name == selectedWheelPartCategory)
                    {
                        child2.GetComponent<Image>().color = new Color32(0, 107, 255, 255);
                    }
                    else
                    {
                        child2.GetComponent<Image>().color = new Color(255, 255, 255, 255);

                    }
                }
                WheelController.wheelCategorySet();
            });
        }
    }
    /// <summary>
    /// The color slot buttons must be named "1", "2" or "3": int.Parse turns the clicked button's
    /// name into the selected slot and throws on any other text. The buttons are repainted before
    /// the color category panel opens.
    /// </summary>
    public void colorDetailLayoutAddClickListener()
    {
        Transform gridLayout = gridLayoutColorDetail.transform;

        foreach (Transform child in gridLayout)
        {
            Button b = child.GetComponent<Button>();
            b.onClick.AddListener(() =>
            {
                //버튼 누르면 
                selectedColorableNumber = int.Parse(EventSystem.current.currentSelectedGameObject.name);

                setColorCategory();
                colorCategoryClicked();
            });
        }
    }
    /// <summary>
    /// Does nothing while no part is selected. Otherwise it counts the children of the selected
    /// part whose names contain "colorable", which also matches "colorable2" and "colorable3"; for
    /// a brake it counts the children of the asset's first child. Buttons beyond the count are
    /// greyed and disabled. Example: a count of 2 leaves Color1 and Color2 active and greys Color3.
    /// A count of 0 disables all three, and counts above 3 still show only three.
    /// </summary>
    public void colorCategoryInit()
    {
        if (selectedPart != string.Empty)
        {
            ColorableButtonList = new List<GameObject>();
            ColorableButtonList.Add(Color1);
            ColorableButtonList.Add(Color2);
            ColorableButtonList.Add(Color3);
            Debug.Log(selectedPart);
            foreach(Part item in partController.Parts.FindAll(item => item.partCategory == "wheel"))
            {
                Debug.Log(">>>>>>>"+ item.partName);
            }
            // Find returns null when no registered part has this asset name, and reading partAsset
            // then throws.
            Part part = partController.Parts.Find(item => item.partAsset.name == selectedPart);

            int temp = 0;
            
            if (selectedPart.Contains("brake"))
            {
                foreach (Transform item in part.partAsset.GetChild(0))
                {
                    Debug.Log(item.name);
                    if (item.name.Contains("colorable"))
                    {
                        temp += 1;
                    }
                }

            }
            else
            {
                foreach (Transform item in part.partAsset)
                {
                    if (item.name.Contains("colorable"))
                    {
                        temp += 1;
                    }
                }
            }

            Debug.Log("colorable number"+ temp);

            selectedPartColorableNumber = temp;
            for (int i = 0; i <= 2; i++)
            {
                // i > count - 1 is the same as i >= count, so slot indices at or past the counted
                // regions are disabled.
                if (i > selectedPartColorableNumber - 1)
                {
                    Debug.Log(ColorableButtonList[i]);
                    ColorableButtonList[i].GetComponent<Image>().color = new Color32(138, 138, 138, 138);
                    ColorableButtonList[i].GetComponent<Button>().enabled = false;

                }
                else
                {
                    ColorableButtonList[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);

                    ColorableButtonList[i].GetComponent<Button>().enabled = true;

                }
            }
        }
    }
    /// <summary>
    /// Repeats colorCategoryInit's enable and grey-out pass, then paints the selected slot blue.
    /// ColorableButtonList must already be built by colorCategoryInit, and selectedColorableNumber
    /// must be 1 to 3, since 0 would index -1.
    /// </summary>
    public void setColorCategory()
    {
        if(selectedPart!= string.Empty)
        { 
        for (int i = 0; i <= 2; i++)
        {
            if (i > selectedPartColorableNumber - 1)
            {
                Debug.Log(ColorableButtonList[i]);
                ColorableButtonList[i].GetComponent<Image>().color = new Color32(138, 138, 138, 138);
                ColorableButtonList[i].GetComponent<Button>().enabled = false;

            }
            else
            {
                ColorableButtonList[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);

                ColorableButtonList[i].GetComponent<Button>().enabled = true;

            }
        }
            ColorableButtonList[selectedColorableNumber-1].GetComponent<Image>().color = new Color32(0, 107, 255, 255);
        }
    }
    public void part_category_panel_unactivate()
    {
        partPanelShowing = false;
        foreach(bottomRightPartCategoryPanel panel in bottomRightPartCategoryPanelList)
        {
            panel.panel.SetActive(false);
        }
    }
    /// <summary>
    /// Forces the state to inactive, so in effect it always opens the color panel: it marks the
    /// state active, swaps the toggle button faces, and shows the selected category's color panel
    /// as the scroll content. Find returns null when no color panel carries the category's
    /// color_category name, and the next line then throws.
    /// </summary>
    public void colorCategoryClicked()
    {
        colorPanelState = COLOR_PANEL_STATE_INACTIVE;
            if (colorPanelState == COLOR_PANEL_STATE_ACTIVE)
            {
            this.ColorPickerTester.panelOff();
                colorPanelState = COLOR_PANEL_STATE_INACTIVE;
                Color_button_activated.SetActive(false);
                Color_button.SetActive(true);
                bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).panel.SetActive(true);
                PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).recttransform;

                BottomRightColorCategoryPanelController.off_color_category_panels();

            }
            else if (colorPanelState == COLOR_PANEL_STATE_INACTIVE)
            {
                colorPanelState = COLOR_PANEL_STATE_ACTIVE;
                Color_button_activated.SetActive(true);
                Color_button.SetActive(false);
                string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
                Debug.Log(categoryName);
            bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);
       
            Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
            tempCategoryPanel.actvie_panel();
            }
        
    }
    /// <summary>
    /// Has the same body and effect as colorCategoryClicked; it is used from the wheel sub-category
    /// buttons.
    /// </summary>
    public void wheelCategoryClicked()
    {
        colorPanelState = COLOR_PANEL_STATE_INACTIVE;
        if (colorPanelState == COLOR_PANEL_STATE_ACTIVE)
        {
            this.ColorPickerTester.panelOff();
            colorPanelState = COLOR_PANEL_STATE_INACTIVE;
            Color_button_activated.SetActive(false);
            Color_button.SetActive(true);
            bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).panel.SetActive(true);
            PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).recttransform;

            BottomRightColorCategoryPanelController.off_color_category_panels();

        }
        else if (colorPanelState == COLOR_PANEL_STATE_INACTIVE)
        {
            colorPanelState = COLOR_PANEL_STATE_ACTIVE;
            Color_button_activated.SetActive(true);
            Color_button.SetActive(false);
            string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
            Debug.Log(categoryName);
            bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);

            Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
            tempCategoryPanel.actvie_panel();
        }
    }
    /// <summary>
    /// Hides the shader panel and all color panels, marks the color panel active and, when a part
    /// category is selected, reopens that category's color panel so the right side never stays
    /// empty.
    /// </summary>
    public void offChangeShader()
    {
        showChangeShaderPanel = false;
        PaenlChangeShader.SetActive(false);
        PartRightPanelScroll.content = PaenlChangeShader.GetComponent<RectTransform>();
        BottomRightColorCategoryPanelController.off_color_category_panels();

        colorPanelState = COLOR_PANEL_STATE_ACTIVE;

        if (bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory) != null)
        {
            string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
            bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);

            Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
            tempCategoryPanel.actvie_panel();

        }
    }
    /// <summary>
    /// Shows the shader panel as the part panel's scroll content and hides the color panels;
    /// colorPanelState is left as it was.
    /// </summary>
    public void onChangeShader()
    {
        showChangeShaderPanel = true;
        PaenlChangeShader.SetActive(true);
        PartRightPanelScroll.content = PaenlChangeShader.GetComponent<RectTransform>();
        BottomRightColorCategoryPanelController.off_color_category_panels();
    }
    /// <summary>
    /// When changeShader is on, this flips between the shader panel and the color panel: closing
    /// the shader panel reopens the category's color panel and shows the activated button face.
    /// When changeShader is off it always opens the color panel for the selected category, which
    /// must then have a panel and color category.
    /// </summary>
    public void ChangeShader_toggle()
    {
        Debug.Log(changeShader);
        Debug.Log(showChangeShaderPanel);

        if (changeShader)
        {
            if (showChangeShaderPanel)
            {
                offChangeShader();
                PartRightPanelScroll.content = PaenlChangeShader.GetComponent<RectTransform>();
                BottomRightColorCategoryPanelController.off_color_category_panels();

                colorPanelState = COLOR_PANEL_STATE_ACTIVE;
                Color_button_activated.SetActive(true);
                Color_button.SetActive(false);
                string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
                bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);

                Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
                tempCategoryPanel.actvie_panel();

            }
            else
            {
                onChangeShader();
                PartRightPanelScroll.content = PaenlChangeShader.GetComponent<RectTransform>();
                BottomRightColorCategoryPanelController.off_color_category_panels();
            }
        }
        else
        {
            PartRightPanelScroll.content = PaenlChangeShader.GetComponent<RectTransform>();
            BottomRightColorCategoryPanelController.off_color_category_panels();

            colorPanelState = COLOR_PANEL_STATE_ACTIVE;
            Color_button_activated.SetActive(true);
            Color_button.SetActive(false);
            string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
            bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);

            Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
            tempCategoryPanel.actvie_panel();
        }

    }
    /// <summary>
    /// The main toggle between a category's part list and its color or wheel panels. Nothing
    /// happens until a category has been chosen. It first hides the part panels and, if the wish
    /// list is hidden, shows it and closes the wheel panel. Wheels flip WheelDetailPanelShow
    /// between the wheel panel and the part list. A part with exactly one colorable region flips
    /// colorPanelState directly. Any other count flips the slot chooser ColorDetail, and closing it
    /// resets the slot to 1.
    /// </summary>
    public void Color_clicked_toggle()
    {
        CVM.turnOffRightCanvas();

        if (selectedPartCategory != null)
		{
            partPanelShowing = false;
            part_category_panel_unactivate();
            if (!WishListController.panelShowState)
            {

                WishListController.panelOn();
                WheelController.panelOff();
                if (wheelController.selectedCategroyName != string.Empty)
                {
                    WheelController.togglePanel2();
                }
            }


            if (selectedPartCategory == "wheel")
            {
                Debug.Log(WheelDetailPanelShow);
                if (WheelDetailPanelShow == true)
                {
                    offChangeShader();
                    WheelController.panelOff();
                    WishListController.panelOn();
                    WheelDetailPanelShow = !WheelDetailPanelShow;
                    this.ColorPickerTester.panelOff();
                    colorPanelState = COLOR_PANEL_STATE_INACTIVE;
                    Color_button_activated.SetActive(false);
                    Color_button.SetActive(true);
                    bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).panel.SetActive(true);
                    PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).recttransform;
                    BottomRightColorCategoryPanelController.off_color_category_panels();
                }
                else
                {
                    if(wheelController.selectedCategroyName != string.Empty)
                    {
                        WheelController.togglePanel2();
                    }
                    Debug.Log("hi");
                    WheelController.panelOn();
                    WishListController.panelOff();

                    WheelDetailPanelShow = !WheelDetailPanelShow;
                }
            }
            else
            {
                // With no part selected, colorCategoryInit changes nothing and the count of 1 set
                // when the category was clicked is kept, so the single-region branch runs.
                colorCategoryInit();
                Debug.Log(selectedPart);
                Debug.Log(selectedPartColorableNumber);
                Debug.Log(colorPanelState);
                if (selectedPartColorableNumber == 1)
                {
                    Debug.Log("here1");
                    if (colorPanelState == COLOR_PANEL_STATE_ACTIVE)
                    {
                        this.ColorPickerTester.panelOff();

                        offChangeShader();
                        colorPanelState = COLOR_PANEL_STATE_INACTIVE;
                        Color_button_activated.SetActive(false);
                        Color_button.SetActive(true);
                        bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).panel.SetActive(true);
                        PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).recttransform;

                        BottomRightColorCategoryPanelController.off_color_category_panels();

                    }
                    else if (colorPanelState == COLOR_PANEL_STATE_INACTIVE)
                    {
                        colorPanelState = COLOR_PANEL_STATE_ACTIVE;
                        Color_button_activated.SetActive(true);
                        Color_button.SetActive(false);
                        string categoryName = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).color_category;
                        Debug.Log(categoryName);
                        bottomRightColorCategoryPanel tempCategoryPanel = BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Find(item => item.color_category_name == categoryName);

                        Color_right_panel.GetComponent<ScrollRect>().content = tempCategoryPanel.recttransform;
                        tempCategoryPanel.actvie_panel();
                    }
                }
                else
                {
                    // A count of 0 also lands here, because only exactly 1 takes the direct branch
                    // above.
                    if (ColorDetailPanelShow == true)
                    {
                        ColorDetail.gameObject.SetActive(false);
                        WishListController.panelOn();
                        ColorDetailPanelShow = !ColorDetailPanelShow;



                        this.ColorPickerTester.panelOff();

                        offChangeShader();
                        colorPanelState = COLOR_PANEL_STATE_INACTIVE;
                        Color_button_activated.SetActive(false);
                        Color_button.SetActive(true);
                        bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).panel.SetActive(true);
                        PartRightPanelScroll.content = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == selectedPartCategory).recttransform;

                        BottomRightColorCategoryPanelController.off_color_category_panels();
                        selectedColorableNumber = 1;
                        
                    }
                    else
                    {
                        ColorDetail.gameObject.SetActive(true);
                        WishListController.panelOff();
                        ColorDetailPanelShow = !ColorDetailPanelShow;
                    }
                }
            }
        }
    }
    /// <summary>
    /// A simpler category-click handler: it closes the color panel only when colorPanelState is
    /// active, then highlights the clicked button and shows its panel as the scroll content. Unlike
    /// gridLayoutAddClickListener, it does not reset the selected part, the slot numbers or the
    /// muffler controls.
    /// </summary>
    public void part_category_clicked()
    {
        Transform gridLayout = GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform;
        partPanelShowing = true;
        if (colorPanelState == COLOR_PANEL_STATE_ACTIVE)
        {
            Color_clicked_toggle();
        }

        foreach (bottomRightPartCategoryPanel panel in bottomRightPartCategoryPanelList)
        {
            panel.panel.SetActive(false);
        }
        selectedPartCategory = EventSystem.current.currentSelectedGameObject.name;
        foreach (Transform child in gridLayout)
        {
            if (child.GetComponent<Button>().name == selectedPartCategory)
            {
                child.GetComponent<Image>().color = new Color32(0, 107, 255, 255);
            }
            else
            {
                child.GetComponent<Image>().color = new Color(255, 255, 255, 255);

            }
        }

        bottomRightPartCategoryPanelList.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).panel.SetActive(true);
        foreach(bottomRightPartCategoryPanel panel in bottomRightPartCategoryPanelList)
        {
            Debug.Log(panel.part_category_name);
        }
        RectTransform temp = bottomRightPartCategoryPanelList.Find(item => item.part_category_name == EventSystem.current.currentSelectedGameObject.name).recttransform;
        Debug.Log(temp.name);

        PartRightPanelScroll.content = temp;
    }
    /// <summary>
    /// Adds the category name only when it is not already in the list, so carPartCategory never
    /// holds duplicates.
    /// </summary>
    public void AddCarPartCategory(string str)
    {
        if (carPartCategory.FindIndex(item => item == str) == -1)
        {
            carPartCategory.Add(str);
        }
    }
}
