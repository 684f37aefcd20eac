/*
 * Plain records for a car download entry, a user profile and a saved tune with its parts and total
 * price; Serializable lets Unity serialize their public fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct car_data
{
    public string car_name;
    public int asset_version;
    public string company;
    public string img_url;
    public string file_url;
}

[Serializable]
public struct user_data
{
    public string email;
    public string name;
    public string profile_img_url;
}

[Serializable]
public struct tune_data
{
    public int scene_number;
    public string id;
    public string login_method;
    public string all_material; 
    public string car_name;
    public string _id;
    public int total_price;
    public List<Part> parts;
}
