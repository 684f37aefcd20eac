/*
 * Starts the car scene from a debug pick. It sets debug mode, fixed user values, the chosen car
 * and level 1, so level1 skips the launch intent.
 */
using UnityEngine;
using UnityEngine.UI;


public class DebugScript : MonoBehaviour
{
    void Start () {}
    void Update () {}
    
    public void selectCar(string car)
    {
        scene.Scene = "debug";
        user.Email = "demo.user@example.com";
        user.LoginMethod = "naver";
        user.CarName = car;
        scene.Level = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("CarScene");
    }

}
