/*
 * Third stage: shows the loading canvas and, when resuming, fetches the saved design. It then
 * fetches the car record by name and copies it into carData before advancing the level. CarData is
 * static, so the raw record can be read elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using MyLog;
using UnityEngine;
using UnityEngine.UI;

public class level3 : basicScript {
    // 차 에셋 매니저
    public assetCotrollerCar AssetControllerCar;

    public static JSONObject CarData;

    public CanvasManager canvasManager;

    public JSONObject SaveData = null;

    // 씬 레벨 
    public override IEnumerator doWork () {
        // 코루틴 실행
        StartCoroutine (createCarData ());
        yield break;
    }

    // 차 정보 다운로드 하기
    private IEnumerator createCarData () {
        canvasManager.showLoadingCanvas();
        // Only load_scene fetches a save. Its id is the scene_number that level1 stored in
        // user._Id, and the reply is kept in SaveData.
        if (scene.Scene == "load_scene") {
            Hashtable table2 = new Hashtable ();
            MyLogger.LogRed (scene.Scene);
            table2.Add ("_id", user._Id);
            // 서버에 findById 요청
            StartCoroutine (new restClient ().requestUser ((string str) => {
                SaveData = new JSONObject (str);
            }, "save/search_save", table2));
            // 결과 값을 기다림
            while (SaveData == null) {
                yield return null;
            }
            AssetControllerCar.SaveData = SaveData;

        }

        Hashtable table = new Hashtable ();
        table.Add ("car_name", user.CarName);
        StartCoroutine (new restClient ().requestCar ((string str) => {
            CarData = new JSONObject (str);
        }, "car/get_car", table));
        // Polls each frame until the callback has parsed the car reply.
        while (CarData == null) {
            yield return null;
        }
        Debug.Log(CarData);
        if (CarData["default_wheel"].str == string.Empty) {
            Debug.Log(">>>>>>>>>휠없으삼");
            CarData["default_wheel"].str = string.Empty;
        }
        carData.init(CarData);
        // The flag is set only after init, so a reader that sees it true can rely on every carData
        // field being filled.
        carData.car_data_created = true;
        scene.levelUp();

    }

}
