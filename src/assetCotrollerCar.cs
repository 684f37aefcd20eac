/*
 * Loads a car model from a downloaded asset bundle, instantiates it, registers its child
 * transforms as parts with the part controller, then applies default colours and part prices
 * fetched from the server. doWork starts the instantiateCar coroutine, which drives the whole
 * sequence. On a reload, destroyPanelData first tears down the previous car's UI and bundle. When
 * reloading, or on the load scene, the coroutine replays a saved configuration from SaveData:
 * suspension height, part positions, chosen parts and colours. Suspension and muffler offsets are
 * kept in static fields as the last value applied, so each slider change moves transforms only by
 * the difference from that value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its work begins only when doWork is called; Start merely gives SaveData an empty JSONObject, so
/// a save to replay has to be assigned to SaveData after Start has run.
/// </summary>
public class assetCotrollerCar : basicScript
{
    public Image ImageLightOn;
    public Image ImageLightOff;
    public PlayerMoveController _PlayerMoveController;
    public ColorPickerTester ColorPicker;
    public wishListController WishListController;
    /// <summary>
    /// The muffler offset last applied to the car. Being static, it is shared by every instance and
    /// keeps its value while the program runs; destroyPanelData resets sliderValue but not this
    /// one.
    /// </summary>
    public static float MufflerSliderValue = 0.0f;
    /// <summary>
    /// The suspension height last applied. Moving the slider from 0.2 to 0.5 raises the body by the
    /// difference, 0.3, not by 0.5.
    /// </summary>
    public static float sliderValue = 0.0f;
    public Vector3 wheel_original_position = new Vector3();  //휠 원본 좌표 위치

    public Text LoadingText;
    public partController PartController;
    public CanvasManager canvasManager;

    public GameObject orbitcamera;
    public GameObject assetbundlePrefab;
    public AssetBundle assetbundle;
    /// <summary>
    /// The saved configuration read by instantiateCar, using the keys suspension, all_material,
    /// partsPosition, parts and PartColors.
    /// </summary>
    public JSONObject SaveData;
    public Slider slider;
    public Slider MufflerSlider;
    public wheelController WheelController;

    /// <summary>
    /// Swaps the light icons and turns off the _EMISSION keyword on the renderer material of each
    /// non-head flare part. Renderer.material is that renderer's own material instance, so shared
    /// assets are not changed.
    /// </summary>
    public void FlareOff()
    {
        ImageLightOff.enabled = true;
        ImageLightOn.enabled = false;

        foreach (Part part in partController.Parts.FindAll(item => item.head == false && item.partCategory == "flare"))
        {
            Material M = part.partAsset.GetComponent<Renderer>().material;
            M.DisableKeyword("_EMISSION");
            Debug.Log(M.IsKeywordEnabled("_EMISSION"));
        }
    }

    /// <summary>
    /// Mirror of FlareOff: shows the lit icon and enables _EMISSION on the same set of flare
    /// materials.
    /// </summary>
    public void FlareOn()
    {
        ImageLightOff.enabled = false;
        ImageLightOn.enabled = true;

        foreach (Part part in partController.Parts.FindAll(item => item.head == false && item.partCategory == "flare"))
        {
            Material M = part.partAsset.GetComponent<Renderer>().material;
            M.EnableKeyword("_EMISSION");
            Debug.Log(M.IsKeywordEnabled("_EMISSION"));
        }
    }

    /// <summary>
    /// Iterating a Transform yields only its direct children, so only top-level children whose
    /// names contain "muffler" move. They shift along world -z by the change since the last call,
    /// e.g. 0.1 to 0.4 moves them 0.3 back.
    /// </summary>
    public void MufflerSliderButton()
    {
        Debug.Log(MufflerSlider.value);

        foreach (Transform t in this.assetbundlePrefab.GetComponent<Transform>())
        {
            if (t.name.Contains("muffler"))
            {
                t.position += Vector3.back * (MufflerSlider.value - MufflerSliderValue);
            }
        }

        // Recording the applied value makes the next call move by a delta rather than by the
        // absolute slider value.
        MufflerSliderValue = MufflerSlider.value;
    }

    /// <summary>
    /// Applies a muffler offset given as text, with the same delta rule as MufflerSliderButton,
    /// then syncs the slider. The text is parsed with the current culture.
    /// </summary>
    public void setMufflerSliderValue(string str)
    {
        float floatValue = float.Parse(str);

        foreach (Transform t in this.assetbundlePrefab.GetComponent<Transform>())
        {
            if (t.name.Contains("muffler"))
            {
                t.position += Vector3.back * (floatValue - MufflerSliderValue);
            }
        }

        // MufflerSliderValue is set before the slider, so a later MufflerSliderButton call at this
        // same value moves nothing.
        MufflerSliderValue = floatValue;
        MufflerSlider.value = floatValue;
    }

    /// <summary>
    /// Suspension adjustment: every top-level child except those whose names contain wheel, brake
    /// or CarShadow is lifted by the change in slider value. Wheels and the shadow therefore stay
    /// on the ground while the body rises.
    /// </summary>
    public void SliderButton()
    {
        Debug.Log(slider.value);

        foreach (Transform t in this.assetbundlePrefab.GetComponent<Transform>())
        {
            if (!t.name.Contains("wheel") && !t.name.Contains("brake") && !t.name.Contains("CarShadow"))
            {
                t.position += Vector3.up * (slider.value - sliderValue);
            }
        }

        sliderValue = slider.value;
    }

    /// <summary>
    /// Used when replaying a save. The invariant culture makes "0.5" parse the same under any
    /// locale. Because destroyPanelData zeroes sliderValue on reload, a saved 0.5 raises the fresh
    /// car by exactly 0.5.
    /// </summary>
    public void setSliderValue(string str)
    {
        float floatValue = float.Parse(str, CultureInfo.InvariantCulture.NumberFormat); 
        
        foreach (Transform t in this.assetbundlePrefab.GetComponent<Transform>())
        {
            if (!t.name.Contains("wheel") && !t.name.Contains("brake") && !t.name.Contains("CarShadow"))
            {
                t.position += Vector3.up * (floatValue - sliderValue);
            }
        }

        sliderValue = floatValue;
        slider.value = floatValue;
    }

    /// <summary>
    /// Clears everything built for the previous car: part and colour panels, the badges inside each
    /// category cell (the cells themselves are kept), the wheel layouts and list, and finally the
    /// car instance and its bundle.
    /// </summary>
    void destroyPanelData()
    {
        foreach (Transform t in GameObject.FindGameObjectWithTag("partRightPanel").transform)
            Destroy(t.gameObject);

        foreach (Transform child in GameObject.FindGameObjectWithTag("ColorRightPanel").transform)
        {
            // This runs once per colour-panel child. With no children, the list is left untouched.
            PartController.BottomRightColorCategoryPanelController.bottomRightColorCategoryPanels.Clear();
            Destroy(child.gameObject);
        }

        foreach (Transform category in GameObject.FindGameObjectWithTag("partCategoryGridLayout").transform)
            foreach (Transform badge in category)
                Destroy(badge.gameObject);

        foreach (Transform t in WheelController.categoryLayout)
            Destroy(t.gameObject);
        foreach (Transform t in WheelController.panelLayout)
            Destroy(t.gameObject);
        WheelController.wheelCategoryPanels.Clear();

        Destroy(assetbundlePrefab);
        // Unload(true) also unloads the assets already loaded from the bundle, not only the bundle
        // itself.
        assetbundle.Unload(true);
        // The new car is built unraised, so a save's suspension is applied from zero.
        sliderValue = 0;
    }

    /// <summary>
    /// Coroutine that builds the car. The steps are: optional teardown and car-record refresh,
    /// bundle download, instantiation, part registration, default colours, price lookup, optional
    /// replay of SaveData, and finally wheel setup and levelUp. If no price data arrives,
    /// everything from the replay onward is skipped.
    /// </summary>
    private IEnumerator instantiateCar()
    {
        // The flag marks a load that must replay SaveData onto a freshly built car. Both replay
        // branches clear it once they finish.
        if (MainScript.LoadAssetbundle_again)
        {
            destroyPanelData();
            // A save of the other car needs that car's record before its bundle is loaded.
            if (carData.carName != user.CarName)
            {
                Hashtable carParam = new Hashtable();
                carParam.Add("car_name", user.CarName);
                // Waits for the request to finish; the callback stores the response in
                // level3.CarData before carData is re-initialised from it.
                yield return StartCoroutine(new restClient().requestCar((str) => level3.CarData = new JSONObject(str), "car/get_car", carParam));
                carData.init(level3.CarData);
            }
        }

        // LoadFromCacheOrDownload reuses a cached bundle whose version equals assetVersion and
        // downloads otherwise, so raising assetVersion forces a fresh download.
        string url = "http://" + carData.fileUrl;
        string carName = carData.carName;

        using WWW www = WWW.LoadFromCacheOrDownload(url, carData.assetVersion);

        while (!www.isDone)
        {
            // progress runs from 0 to 1 and is shown as a whole percentage, e.g. 0.456 becomes
            // 45.6, which is shown as 46.
            LoadingText.text = Math.Round(www.progress * 100) + string.Empty;
            yield return null;
        }
        if (www.error != null)
        {
            // An exception thrown inside a coroutine ends it, so no car is built after a download
            // error.
            throw new System.Exception("WWW download had an error:" + www.error);
        }

        assetbundle = www.assetBundle;

        // The prefab inside the bundle must be named exactly carData.carName.
        var assetbundleObject = assetbundle.LoadAsset<GameObject>(carName);

        assetbundlePrefab = Instantiate(assetbundleObject);
        assetbundlePrefab.name = carData.carName;
        assetbundlePrefab.tag = "Car";

        //카메라 Target 할당
        orbitcamera.GetComponent<bl_CameraOrbit>().Target = assetbundlePrefab.transform;
        // The field is re-fetched from the MainCanvas object on every build. init receives the
        // bundle before addPart registers parts into the controller.
        PartController = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<partController>();

        PartController.init(assetbundle);
        PartController.gridLayoutAddClickListener();
        addPart(assetbundlePrefab);

        //바꿀수있는 부품들
        foreach (Part part in partController.Parts.FindAll(item => item.partType == "part" ||
        bottomRightColorCategoryPanelController.colorableAllPartCategory.Contains(item.partCategory)))
        {
            // Only parts with child meshes, and only when the car defines a default colour, get
            // it. Grill parts record the material name but their renderers keep their own
            // materials.
            if (part.partAsset.childCount != 0 && carData.defaultColor != string.Empty)
            {
                part.material = carData.defaultColor;
                
                if (part.partCategory != "grill")
                {
                    // Each colorable flag applies the colour to its own material slot, 1 to 3,
                    // independently.
                    if (part.colorable)
                        part.setMaterial(1, part.material);

                    if (part.colorable2)
                        part.setMaterial(2, part.material);

                    if (part.colorable3)
                        part.setMaterial(3, part.material);
                }
            }
        }

        Hashtable requestParam = new Hashtable();

        requestParam.Add("car_name", user.CarName);

        JSONObject PartPriceData = null;

        //파트가격정보 갖고옴
        yield return StartCoroutine(new restClient().requestCar((str) => PartPriceData = new JSONObject(str), "part/search_part", requestParam));

        // If the request never set PartPriceData, the replay, wheel setup and levelUp are all
        // skipped.
        if (PartPriceData != null)
        {
            //발라낸 부품들속에서 가격 정보만큼
            //그 part_name 의 가격을 넣어줌(종류(타입)별로 할필요없이)
            List<Part> Parts_ = new List<Part>();

            // Prices go only to head parts of type part or wheel.
            foreach (Part part in partController.Parts.FindAll(item => item.head && (item.partType == "part" || item.partType == "wheel")))
            {
                Parts_.Add(part);
            }

            foreach (JSONObject child in PartPriceData.list)
            {
                try
                {
                    // Find returns null for a server entry with no matching part, and the next
                    // line then throws NullReferenceException. The empty catch skips such entries,
                    // so unmatched prices are ignored.
                    Part part = Parts_.Find(item => item.partAsset.name == child["part_name"].str);

                    part.price = int.Parse(child["price"].ToString());
                    part.imgUrl = child["img_url"].str;
                }
                catch (NullReferenceException)
                {
                }
            }

            //젤처음 로드할때만 부품들 미리 파트 컨트롤러에 넣어둠(MainScript.LoadAssetbundle_again = true) 인경우임
            if (MainScript.LoadAssetbundle_again)
            {
                Debug.Log(SaveData.str);
                MyLog.MyLogger.LogRed(SaveData.str);

                // Suspension is restored first, from the zero set by destroyPanelData.
                setSliderValue(SaveData["suspension"].str);
                WishListController.emptyWishListPart();

                // The material named by all_material, or null if the panel list has none with that
                // name. It is used later for "all" colour entries.
                Material materialOrigin = bottomRightColorCategoryPanel.materials.Find(item => item.name == SaveData["all_material"].str);

                Debug.Log(SaveData["partsPosition"].list.Count);

                // Each saved position goes to the head part whose category and asset name both
                // match.
                foreach (JSONObject child in SaveData["partsPosition"].list)
                {
                    Part p = partController.Parts.Find(item =>
                    item.head == true &&
                    item.partCategory == child["part_category"].str &&
                    item.partAsset.name == child["part_name"].str);

                    p.loadPosition(child["x"].str, child["y"].str, child["z"].str);
                }

                // For each saved part: record its material name, paint all its renderers with that
                // material, call inactivatePart on every head part of the same category, then add
                // it to the wish list.
                for (int i = 0; i < SaveData["parts"].Count; i++)
                {
                    Part p = partController.Parts.Find(item => item.partName == SaveData["parts"][i]["part_name"].str);

                    p.material = SaveData["parts"][i]["material"].str;

                    Material material = bottomRightColorCategoryPanel.materials.Find(item => item.name == SaveData["parts"][i]["material"].str);

                    foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                        renderer.material = material;

                    foreach (Part item in partController.Parts.FindAll(item => item.partCategory == p.partCategory && item.head == true))
                        item.inactivatePart();
                    WishListController.wishListPart.Add(p);
                }

                // Each saved colour becomes a copy of the picker's material with the saved RGB,
                // registered in PartMatList. For category "all", colorable parts with children get
                // materialOrigin, while mat is only registered. Other categories get mat on their
                // colorable parts.
                for (int i = 0; i < SaveData["PartColors"].Count; i++)
                {
                    Debug.Log(">>>>>>>>>>>>" + SaveData[i].str);

                    Debug.Log(">>>>>>>>>>>>" + SaveData["PartColors"][i]["R"].str);
                    Debug.Log(">>>>>>>>>>>>" + SaveData["PartColors"][i]["G"].str);
                    Debug.Log(">>>>>>>>>>>>" + SaveData["PartColors"][i]["B"].str);

                    Material mat = new Material(ColorPicker.mat);
                    mat.SetColor("_Color", new Color(
                        float.Parse(SaveData["PartColors"][i]["R"].str, CultureInfo.InvariantCulture.NumberFormat),
                        float.Parse(SaveData["PartColors"][i]["G"].str, CultureInfo.InvariantCulture.NumberFormat),
                        float.Parse(SaveData["PartColors"][i]["B"].str, CultureInfo.InvariantCulture.NumberFormat)));

                    ColorPickerTester.PartMatList.Add(new PartColor(SaveData["PartColors"][i]["name"].str, SaveData["PartColors"][i]["part_category"].str, mat));

                    if (SaveData["PartColors"][i]["part_category"].str == "all")
                    {
                        foreach (Part p in partController.Parts.FindAll(item =>
                        bottomRightColorCategoryPanelController.colorableAllPartCategory.Contains(item.partCategory)))
                        {
                            if (p.partAsset.childCount != 0)
                            {
                                
                                p.material = SaveData["all_material"].str;

                                if (p.colorable)
                                {
                                    foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                                        renderer.material = materialOrigin;
                                }
                            }
                        }
                    }

                    else
                    {
                        foreach (Part p in partController.Parts.FindAll(item => item.partCategory == SaveData["PartColors"][i]["part_category"].str))
                        {
                            if (p.colorable)
                            {
                                foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                                    renderer.material = mat;
                            }
                        }
                    }
                }

                // Clearing the flag keeps a later doWork from replaying the save again. WheelData
                // is reset before Test runs.
                MainScript.LoadAssetbundle_again = false;
                WishListController.refresh();
                PartController.checkPartInsidePart();
                PartController.WheelData = null;
                PartController.Test();

                _PlayerMoveController.setTransform();
            }
            else if (scene.Scene == "load_scene" && SaveData != null)
            {

                Debug.Log(SaveData.str);
                MyLog.MyLogger.LogRed(SaveData.str);

                setSliderValue(SaveData["suspension"].str);
                WishListController.emptyWishListPart();

                Material materialOrigin = bottomRightColorCategoryPanel.materials.Find(item => item.name == SaveData["all_material"].str);

                Debug.Log(SaveData["partsPosition"].list.Count);

                foreach (JSONObject child in SaveData["partsPosition"].list)
                {
                    Debug.Log(child);

                    Part p = partController.Parts.Find(item =>
                    item.head == true &&
                    item.partCategory == child["part_category"].str &&
                    item.partAsset.name == child["part_name"].str);
                                        Debug.Log(p);


                    p.loadPosition(child["x"].str, child["y"].str, child["z"].str);
                }

                for (int i = 0; i < SaveData["parts"].Count; i++)
                {
                    Part p = partController.Parts.Find(item => item.partName == SaveData["parts"][i]["part_name"].str);
                    foreach (Part item in partController.Parts.FindAll(item => item.partCategory == p.partCategory && item.head == true))
                        item.inactivatePart();
                    WishListController.wishListPart.Add(p);
                }

                for (int i = 0; i < SaveData["PartColors"].Count; i++)
                {
                    // Only entries named "custom" carry RGB values and build a picker material;
                    // the rest are treated as material names.
                    if (SaveData["PartColors"][i]["name"].str == "custom")
                    {
                        Material mat = new Material(ColorPicker.mat);

                        mat.SetColor("_Color", new Color(
                            float.Parse(SaveData["PartColors"][i]["R"].str, CultureInfo.InvariantCulture.NumberFormat),
                            float.Parse(SaveData["PartColors"][i]["G"].str, CultureInfo.InvariantCulture.NumberFormat),
                            float.Parse(SaveData["PartColors"][i]["B"].str, CultureInfo.InvariantCulture.NumberFormat)));

                        ColorPickerTester.PartMatList.Add(
                            new PartColor(SaveData["PartColors"][i]["name"].str,
                                SaveData["PartColors"][i]["part_category"].str,
                                mat));

                        if (SaveData["PartColors"][i]["part_category"].str == "all")
                        {
                            foreach (Part p in partController.Parts.FindAll(item =>
                            bottomRightColorCategoryPanelController.colorableAllPartCategory.Contains(item.partCategory)))
                            {
                                if (p.partAsset.childCount != 0)
                                {
                                    
                                    p.material = SaveData["all_material"].str;
                                    
                                    if (p.colorable)
                                    {
                                        foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                                            renderer.material = materialOrigin;
                                    }
                                }
                            }
                        }

                        else
                        {
                            foreach (Part p in partController.Parts.FindAll(item => item.partCategory == SaveData["PartColors"][i]["part_category"].str))
                            {
                                if (p.colorable)
                                {
                                    foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                                        renderer.material = mat;
                                }
                            }
                        }
                    }

                    else
                    {
                        // The entry's name is looked up in the panel's material list and applied
                        // to colorable parts of that category. A missing name yields null.
                        foreach (Part p in partController.Parts.FindAll(item => item.partCategory == SaveData["PartColors"][i]["part_category"].str))
                        {
                            if (p.colorable)
                            {
                                foreach (Renderer renderer in p.partAsset.GetComponentsInChildren<Renderer>())
                                    renderer.material = bottomRightColorCategoryPanel.materials.Find(item => item.name == SaveData["PartColors"][i]["name"].str);
                            }
                        }
                    }


                }

                MainScript.LoadAssetbundle_again = false;
                WishListController.refresh();
                PartController.checkPartInsidePart();

                _PlayerMoveController.setTransform();
            }

            // Runs whenever price data arrived, so on the replay paths setTransform is called a
            // second time.
            _PlayerMoveController.setTransform();
            //prefab 에서 attach된 바퀴에 할당
            WheelController.wheelCategoryInit();
            PartController.gridLayoutAddCount();
            scene.levelUp();
        }
    }

    /// <summary>
    /// Registers the car's top-level children by name, split on '_': the first segment is the type
    /// and the second is the category, e.g. "part_spoiler_a" has type part, category spoiler, and
    /// the full name as its part name. Children with other prefixes are ignored. A child named just
    /// "normal" or "part" has no second segment and throws IndexOutOfRangeException.
    /// </summary>
    public void addPart(GameObject assetbundlePrefab)
    {
        foreach (Transform t in assetbundlePrefab.transform)
        {
            switch (t.name.Split('_')[0])
            {
                case "normal":
                    string partCategory_ = t.name.Split('_')[1];
                    string partName_ = t.name;
                    PartController.AddCarPartCategory(t.name.Split('_')[0]);
                    PartController.AddNormalPart(new Part(partName_, partCategory_, t.name.Split('_')[0], t));
                    continue;
                case "dontchange":
                    // dontchange parts all share the fixed name and category "dontchange" and go
                    // through AddPart rather than AddNormalPart.
                    partCategory_ = "dontchange";
                    partName_ = "dontchange";
                    PartController.AddCarPartCategory(t.name.Split('_')[0]);
                    PartController.AddPart(new Part(partName_, partCategory_, t.name.Split('_')[0], t));
                    continue;
            }
        }

        // A second pass, so tuning parts and wheels are registered only after every normal and
        // dontchange part.
        foreach (Transform t in assetbundlePrefab.transform)
        {
            switch (t.name.Split('_')[0])
            {
                case "part":
                    string partCategory_ = t.name.Split('_')[1];
                    string partName_ = t.name;
                    PartController.AddCarPartCategory(t.name.Split('_')[0]);
                    PartController.AddTuningPart(new Part(partName_, partCategory_, t.name.Split('_')[0], t));
                    continue;
                case "wheel":
                    Debug.Log("Wheel 찾음");
                    // For wheels the name, category and type are all "wheel", so every wheel child
                    // gets the same part name.
                    partCategory_ = t.name.Split('_')[0];
                    partName_ = t.name.Split('_')[0];
                    string partType_ = t.name.Split('_')[0];
                    PartController.AddCarPartCategory(partType_);
                    PartController.AddWheelPart(new Part(partName_, partCategory_, partType_, t));
                    continue;
            }
        }

    }

    /// <summary>
    /// Gives SaveData an empty object so later lookups have something to read when no save was
    /// assigned.
    /// </summary>
    private void Start()
    {
        SaveData = new JSONObject();
    }

    /// <summary>
    /// Starts the build and returns after one frame without waiting for it; levelUp is called by
    /// instantiateCar itself when it finishes.
    /// </summary>
    public override IEnumerator doWork()
    {
        StartCoroutine(instantiateCar());

        yield return null;
    }

    /// <summary>
    /// Forwards the colour toggle to the part controller found during instantiateCar.
    /// </summary>
    public void Color_clicked_toggle()
    {
        PartController.Color_clicked_toggle();
    }
}
