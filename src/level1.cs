/*
 * First startup stage: decides the scene mode and the user, then advances the level counter. The
 * inspector Debug flag forces new_scene with fixed test values. Unless the mode is debug, it then
 * reads extras from the Android launch intent, which can override those values. Every path that
 * does not throw ends in scene.levelUp.
 */
using System;
using System.Collections;
using MyLog;
using UnityEngine;
using UnityEngine.UI;

public class level1 : basicScript {
    public Text text;

    public bool Debug;

    public string CarName;

    // 씬 레벨
    public override IEnumerator doWork () {
        if (Debug) {
            scene.Scene = "new_scene";
            user.Email = "test.user@example.com";
            user.LoginMethod = "naver";
            user.CarName = CarName;
        }

        // A debug pick has already filled user, so the intent is skipped and the counter still
        // advances.
        if (scene.Scene == "debug") {
            scene.levelUp ();
            yield break;
        }
        // If any Java call throws, for example off device, the catch logs and the level still
        // advances.
        try {
            // 이 코드는 android Activity에서 데이터를 받아오는 부분임
            AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
            // 인텐트 받아오기
            AndroidJavaObject intent = activity.Call<AndroidJavaObject> ("getIntent");

            bool hasExtra = intent.Call<bool> ("hasExtra", "scene");
            // 인텐트가 있다면
            if (hasExtra) {
                AndroidJavaObject bundle = intent.Call<AndroidJavaObject> ("getExtras");
                // 인텐트 파라미터 받아오기
                user.LoginMethod = bundle.Call<String> ("getString", "login_method");
                user.Email = bundle.Call<String> ("getString", "email");
                scene.Scene = bundle.Call<String> ("getString", "scene");

                // load_scene also takes scene_number as the saved design id that level3 sends. Any
                // other scene value leaves CarName as it was.
                if (scene.Scene == "new_scene") {
                    user.CarName = bundle.Call<String> ("getString", "car_name");
                } else if (scene.Scene == "load_scene") {
                    user._Id = bundle.Call<String> ("getString", "scene_number");
                    user.CarName = bundle.Call<String> ("getString", "car_name");
                }
            } else {
                MyLogger.LogRed ("데이터 받아오기 실패");
            }
        } catch (Exception) {
            // 에디터나 유니티 테스트 부분
            MyLogger.LogRed ("데이터 받아오기 실패");
        }
        scene.levelUp ();
        yield break;
    }
}
