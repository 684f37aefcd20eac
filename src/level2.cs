/*
 * Second stage: looks up the user by email, then posts a status record with the email and car
 * name. Only after both replies arrive does it copy the profile into user and advance the level.
 */
using System.Collections;
using System.Collections.Generic;
using MyLog;
using UnityEngine;

public class level2 : basicScript {
    // 차 에셋 매니저
    private assetCotrollerCar AssetControllerCar;
    public override IEnumerator doWork () {
        // 코루틴 실행
        StartCoroutine (search_user ());
        yield break;
    }

    private IEnumerator search_user () {
        MyLogger.LogRed ("here");
        // With no email the coroutine ends without levelUp, so the counter stays put and later
        // stages keep waiting.
        if (user.Email != null) {
            // email로 유저정보 요청
            Hashtable table = new Hashtable ();
            table.Add ("email", user.Email);
            JSONObject Result = null;
            StartCoroutine (new restClient ().requestUser ((string str) => {
                Result = new JSONObject (str);
            }, "user/search_user", table));
            // Result stays null until the callback parses the reply, so this loop polls once per
            // frame.
            while (Result == null) {
                yield return null;
            }

            Hashtable table2 = new Hashtable ();
            table2.Add ("status", "1");
            table2.Add ("field1", user.Email);
            table2.Add ("field2", user.CarName);
            JSONObject Result2 = null;
            StartCoroutine (new restClient ().requestUser ((string str) => {
                Result2 = new JSONObject (str);
            }, "status/insert", table2));
            while (Result2 == null) {
                yield return null;
            }
            // init runs after the status reply, so the profile is copied only once both requests
            // have finished.
            user.init(Result);
            
            scene.levelUp ();
        }
    }

}
