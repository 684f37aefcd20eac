/*
 * Wraps the two backend modules as coroutines. Each one sends a request with WWW, waits frame by
 * frame until it completes, and then passes the raw response text to a callback. The POST helpers
 * flatten a Hashtable into a JSON object. Base URLs come from a GlobalProperty that each client
 * creates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MyLog;
using UnityEngine;

public class restClient {
    private GlobalProperty globalProperty;
    public restClient () {
        globalProperty = new GlobalProperty ();
    }

    // car 모듈 통신
    public IEnumerator requestCar (System.Action<string> callback, string api, Hashtable body) {
        Dictionary<string, string> postHeader = new Dictionary<string, string> ();
        postHeader.Add ("Content-Type", "application/json");
        JSONObject js = new JSONObject ();
        // Every value goes through ToString and is added as a string, so {count: 3} is sent as
        // {"count":"3"}. A null value throws before any request is made.
        foreach (var item in body.Keys) {
            js.AddField (item.ToString (), body[item].ToString ());
        }

        var formData = System.Text.Encoding.UTF8.GetBytes (js.ToString ());
        // Passing a body makes WWW send a POST. The URL is the car base URL, a slash, then api,
        // for example car/get_car.
        using WWW form = new WWW (globalProperty.urlCar + "/" + api, formData, postHeader);
        // 완료될때까지 기다림
        while (!form.isDone) {
            yield return null;
        }
        // The callback runs exactly once, after completion, with form.text. No status is inspected
        // here.
        callback (form.text);
        yield break;
    }

    public IEnumerator requestCarGet(System.Action<string> callback, string api){
        // Without a body, WWW issues a GET to the same car base URL.
        using WWW form = new WWW (globalProperty.urlCar + "/" + api);
         // 완료될때까지 기다림
        while (!form.isDone) {
            yield return null;
        }
        callback (form.text);
        yield break;
    }

    // user 모듈 통신
    public IEnumerator requestUser (System.Action<string> callback, string api, Hashtable body) {
        Dictionary<string, string> postHeader = new Dictionary<string, string> ();
        postHeader.Add ("Content-Type", "application/json");
        JSONObject js = new JSONObject ();
        foreach (var item in body.Keys) {
            js.AddField (item.ToString (), body[item].ToString ());
        }
        var formData = System.Text.Encoding.UTF8.GetBytes (js.ToString ());
        // Identical to requestCar except that it targets the user module base URL.
        using WWW form = new WWW (globalProperty.urlUser + "/" + api, formData, postHeader);
        // 완료될때까지 기다림
        while (!form.isDone) {
            yield return null;
        }
        callback (form.text);
        yield break;

    }


}
