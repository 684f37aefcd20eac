/*
 * Drives the wheel UI and the live wheel transforms. addCategory and addPanel build category
 * buttons and hidden panels that are linked by category name. A click shows the matching panel and
 * stores its name in the static selectedCategroyName. wheelCategoryInit records the position and
 * scale of each child of the head wheel parts. The default methods restore those values, and
 * Update spins the same transforms, so wheelCategoryInit must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class wheelController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and read by the color panels; Init empties it.
    /// </summary>
    public static List<Part> PartsWheel = new List<Part>();
    public static string selectedCategroyName = string.Empty;

    public Transform categoryLayout;
    public Transform panelLayout;
    public GameObject wheelPanel;
    public GameObject wheelDetail2Panel;
    public bool showWheelDetail = false;
    public List<wheelCategoryPanel> wheelCategoryPanels = new List<wheelCategoryPanel>();
    public string wheelPartCategory;
    /// <summary>
    /// Spin speed in degrees per second around each corner's local x axis; at 1000, a 0.02 s frame
    /// turns a wheel 20 degrees.
    /// </summary>
    public float rotation = 1000;
    bool wheelRotation = false;
    Dictionary<Transform, Vector3> wheelPositions = new Dictionary<Transform, Vector3>();
    Dictionary<Transform, Vector3> wheelScales = new Dictionary<Transform, Vector3>();

    public void Init()
    {
        PartsWheel.Clear();
    }

    public IEnumerator addCategory(JSONObject category)
    {
        string categoryName = category["category_name"].str;
        GameObject button = new GameObject();
        button.name = categoryName;
        button.AddComponent<RectTransform>();
        button.AddComponent<Button>();
        button.transform.SetParent(categoryLayout);
        button.AddComponent<Image>();
        button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
        button.GetComponent<Button>().onClick.AddListener(() => {
            categoryPanelsOff();
            // Takes the first panel with the clicked name, so addPanel must already have created
            // one for this category before the click.
            wheelCategoryPanels.Find(item => item.panel.name == categoryName).panel.SetActive(true);
            selectedCategroyName = categoryName;
        });
        // Ends on its first step; all the work is done when the coroutine is first advanced.
        yield break;
    }

    public void addPanel(string categoryName)
    {
        GameObject panel = new GameObject();
        panel.name = categoryName;
        panel.AddComponent<RectTransform>();
        panel.transform.SetParent(panelLayout);
        panel.SetActive(false);
        wheelCategoryPanels.Add(new wheelCategoryPanel(panel));
    }

    public void categoryPanelsOff()
    {
        foreach (wheelCategoryPanel item in wheelCategoryPanels)
        {
            item.panel.SetActive(false);
        }
    }

    public void togglePanel2()
    {
        // Needs a selected category; once setDefaultPanel clears the name, no panel matches it.
        GameObject panel = wheelCategoryPanels.Find(item => item.panel.name == selectedCategroyName).panel;
        panel.SetActive(!panel.activeSelf);
    }

    public void setDefaultPanel()
    {
        categoryPanelsOff();
        selectedCategroyName = string.Empty;
    }

    public void panelOn()
    {
        wheelPanel.SetActive(true);
    }

    public void panelOff()
    {
        wheelPanel.SetActive(false);
    }

    public void WheelDetail2panelOn()
    {
        wheelDetail2Panel.SetActive(true);
    }

    public void WheelDetail2panelOff()
    {
        wheelDetail2Panel.SetActive(false);
    }

    public void wheelCategoryInit()
    {
        wheelPositions.Clear();
        wheelScales.Clear();
        // Only parts with head set are recorded, and each direct child of such a part's asset
        // counts as one corner.
        foreach (Part wheel in partController.Parts.FindAll(item => item.partCategory == "wheel" && item.head))
        {
            foreach (Transform corner in wheel.partAsset)
            {
                // Indexer assignment overwrites instead of throwing if the same transform is met
                // twice.
                wheelPositions[corner] = corner.position;
                wheelScales[corner] = corner.localScale;
            }
        }
    }

    public void setWheelPositionDefault()
    {
        foreach (Transform corner in wheelPositions.Keys)
        {
            corner.position = wheelPositions[corner];
        }
    }

    public void setWheelScaleDefault()
    {
        foreach (Transform corner in wheelScales.Keys)
        {
            corner.localScale = wheelScales[corner];
        }
    }

    public void wheelCategorySet()
    {
        wheelPartCategory = partController.selectedWheelPartCategory;
    }

    public void setWheelRotation()
    {
        wheelRotation = !wheelRotation;
    }

    void Update()
    {
        if (wheelRotation)
        {
            foreach (Transform corner in wheelPositions.Keys)
            {
                corner.Rotate(Vector3.right * rotation * Time.deltaTime);
            }
        }
    }
}
