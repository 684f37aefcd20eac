/*
 * Holds the chosen car's record in static fields, so any script can read it after level3 fills
 * them from the car/get_car reply.
 */
using MyLog;
using UnityEngine;

// 차 정보
// 이름, 버전, 파일 url, 기본 색, 기본 휠, 위치
public class carData {
    public static bool car_data_created;
    public static int assetVersion;
    // DB에 저장된 차량 이름
    public static string carName;
    // 번들 파일 url
    public static string fileUrl;
    // 기본 차량 색
    public static string defaultColor;
    // 기본 휠 이름
    public static string defaultWheel;
    // car_wheel이라는 객체의 위치 (예를 들어 2인승은 앞 부분에 있는 전륜 축으로 이동하여 판의 중심을 옮겨야하는데 이때 쓰임 )
    public static string setPosition;

    public carData(){

    }
    public static void init(JSONObject json){
        // Parses asset_version from the field's ToString. A non-numeric value throws here and
        // leaves the fields below unchanged.
        assetVersion = int.Parse(json["asset_version"].ToString());
        carName = json["car_name"].str;
        fileUrl = json["file_url"].str;
        defaultColor = json["default_color"].str;
        defaultWheel = json["default_wheel"].str;
        setPosition = json["set_position"].str;
    }
}
