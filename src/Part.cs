/*
 * Represents one placeable part and the Transform it controls, keeping the part's identity
 * strings, an activated flag, up to three colour-slot material names, and its position as
 * invariant-culture strings for saving. setMaterial and setAllMaterial record material names, then
 * call refreshMaterial to apply one material by name to every Renderer under the asset.
 * activatePart and inactivatePart switch the GameObject and the flag together. savePosition and
 * loadPosition convert between the Transform position and the x, y and z strings.
 */
using System.Globalization;
using UnityEngine;

public class Part
{

    /// <summary>
    /// Written only by savePosition, as a scratch copy before the coordinates become strings.
    /// </summary>
    private Vector3 position;
    public string x;
    public string y;
    public string z;

    public string partType;     //組み込みか否か
    public string partCategory; //パーツのカテゴリ
    public string partName;     //パーツ名
    public string colorCategory;   // 色のカテゴリ

    public Transform partAsset;


    public bool activated;


    public string material;  //material名   セーブデータから直接material名を呼び出すことができないので、material名をstring型で保存しておいたものからロードする

    public int price;


    public int alpha;  //パーツの透過度 
    public bool glossy; //光沢 現在はTrue or Falseで決まる　光沢ありなら色が指定される
    public bool colorable; //色を変更できるか？
    public string colorable1Mat;   //色1のマテリアル名
    public bool colorable2;        //色2を変えることができる？
    public string colorable2Mat;   //色2のマテリアル名
    public bool colorable3;        //色3を変更できる？
    public string colorable3Mat;   // 色3のマテリアル名
    public bool head; //頭の方向を指定しているか？

    public Sprite image;
    public string imgUrl;

    public string field1;

    public AssetBundle assetbundle;


  
    public Part(string partName,string partCategory,string partType,Transform partAsset)
    {
        activated = false;
        material = null;
        head= false;
        this.partType = partType;
        this.partCategory = partCategory;
        this.partName = partName;
        this.partAsset = partAsset;
        
        //MeshRendererをつける
        if (partAsset.GetComponent<MeshRenderer>() == null)
        {
            // Added only when missing, because a GameObject cannot hold two MeshRenderers.
            partAsset.gameObject.AddComponent<MeshRenderer>();

        }
        if (colorable == true)
        {
            if(partAsset.GetComponent<Renderer>() == null)
            {
                partAsset.gameObject.AddComponent<Renderer>();
                        
            }
        }



        if (colorable2==true)
        {
            if (partAsset.GetComponent<Renderer>() == null)
            {
                partAsset.gameObject.AddComponent<Renderer>();
            }
        }
        if (colorable3 == true)
        {
            if (partAsset.GetComponent<Renderer>() == null)
            {
                partAsset.gameObject.AddComponent<Renderer>();
            }
        }



    }

    /// <summary>
    /// True when at least one of the three colour slots is enabled, so refreshMaterial can skip
    /// parts with no colour slot.
    /// </summary>
    private bool IFcolorable()
    {
        if(colorable==true||colorable2==true||colorable3==true)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// A number other than 1, 2 or 3 changes no slot, but materials are still reapplied.
    /// </summary>
    public void setMaterial(int number, string material_name)
    {
        if(number == 1)
        {
            colorable1Mat = material_name;
        }
        if (number == 2)
        {
            colorable2Mat = material_name;
        }
        if (number == 3)
        {
            colorable3Mat = material_name;
        }

        refreshMaterial();
    }

    /// <summary>
    /// Writes all three slots, including disabled ones, so a slot enabled later already has this
    /// name.
    /// </summary>
    public void setAllMaterial(string material_name)
    {
            colorable1Mat = material_name;
            colorable2Mat = material_name;
            colorable3Mat = material_name;

            refreshMaterial();
        
    }


    public void refreshMaterial()
    {
        //マテリアルを変更
        if (IFcolorable() == true)
        {
            // Later slots win because each enabled, non-null slot overwrites this value. For
            // example, if slot 1 holds "A" and slot 3 holds "B", "B" is applied. If no slot
            // qualifies, the value stays empty and no renderer is touched.
            string material_name=string.Empty;
            //色は一つとは限らない
            if (colorable == true)
            {
                if (colorable1Mat != null)
                { 
            material_name = colorable1Mat;

                }
            }
            if (colorable2 == true)
            {
                if (colorable2Mat != null)
                {
                    material_name = colorable2Mat;
                }
            }
            if(colorable3==true)
            {
                if (colorable3Mat != null)
                {
                    material_name = colorable3Mat;
                }


            }

            if (material_name != string.Empty)
            {
                var renderers = partAsset.GetComponentsInChildren<Renderer>();
                foreach (var renderer in renderers)
                {
                    // Every renderer on the asset and its children gets the same material, matched
                    // by exact name in the shared panel list.
                    renderer.material = bottomRightColorCategoryPanel.materials.Find(item => item.name == material_name);
                }
            }

        }
    }

    public void activatePart()
    {
        partAsset.gameObject.SetActive(true);
        // Keeps the flag in step with the GameObject's active state.
        activated = true;

    }

    public void inactivatePart()
    {
        partAsset.gameObject.SetActive(false);
        activated = false;
    }

    public void savePosition()
    {
        position = partAsset.position;
        // The invariant culture always writes '.' as the decimal separator, so 1.5 is saved as
        // "1.5" and never "1,5", whatever the system locale.
        x = position.x.ToString(CultureInfo.InvariantCulture);
        y = position.y.ToString(CultureInfo.InvariantCulture);
        z = position.z.ToString(CultureInfo.InvariantCulture);

        
    }

    public void loadPosition(string _x,string _y,string _z)
    {
        x = _x;
        y = _y;
        z = _z;

        // The strings are stored before parsing, so malformed input makes float.Parse throw after
        // x, y and z have already been replaced, and the Transform keeps its old position.
        partAsset.position = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), float.Parse(z, CultureInfo.InvariantCulture));
        
    }




}
