/*
 * Drives startup as a set of coroutines that all begin in Start and are ordered through the shared
 * scene level counter. The three stages, car asset loading and part category setup are each handed
 * a step number. wheel waits for level 6 and then runs the part test. start waits for level 7,
 * shows the main canvas and advances the counter. exit and Update both hand control back to the
 * host Android activity.
 */
using System.Collections;
using System.Collections.Generic;
using MyLog;
using UnityEngine;

public class MainScript : MonoBehaviour {
    // 각 씬 클래스
    [SerializeField]
    private level1 Level1;

    [SerializeField]
    private level2 Level2;

    [SerializeField]
    public level3 Level3;

    // 프로퍼티
    public static bool LoadAssetbundle_again;

    public static bool Loadotherassetbundle;

    // 클래스
    public assetCotrollerCar AssetControllerCar;

    public partController PartController;

    public restClient RestClient;

    // 캔버스
    public MainCanvas mainCanvas;

    public CanvasManager canvasManager;
    public DebugCanvas debugCanvas;

    // 움직임
    public MovingCanvas movingCanvas;

    // 개발자 모드
    public static bool showUnregisteredPart;

    // 이전으로 버튼
    public void exit() {
        // Calls the host activity's static menuClicked method. Unlike Update, this has no platform
        // check.
        AndroidJavaClass ajc = new AndroidJavaClass("com.dorrarix.indicar.UnityPlayerActivity");
        ajc.CallStatic("menuClicked");
    }

    // 최초 차량 불러오기
    private IEnumerator loadCar() {
        // 에셋번들매니저에서 휠과 차대를 가져옴
        StartCoroutine(AssetControllerCar.Go(4));

        // Starts the asset controller with step 4 and ends at once, so this coroutine never waits
        // for loading to finish.
        yield break;
    }

    // 최초 카테고리에 부품 추가하기
    private IEnumerator setPartCategory() {
        // Same pattern with step 5: the canvas coroutine is launched and left running on its own.
        StartCoroutine(mainCanvas.Go(5));
        yield break;
    }
    
    public void Test(){
        PartController.WheelController.setWheelRotation();
    }

    private IEnumerator wheel() {
        // Polls once per frame. The counter only moves when some stage calls scene.levelUp, so
        // this waits until six advances have happened.
        while (scene.getCurrentLevel() != 6){
            yield return null;
        }
        PartController.Test();
        yield break;
    }
    private IEnumerator start() {
        while (scene.getCurrentLevel() != 7){
            yield return null;
        }
        canvasManager.showMainCanvas(); 
        // Advances the counter past 7 only after the main canvas is shown.
        scene.levelUp();  
        yield break;
    }

    /// <summary>
    /// Debug mode is set before any coroutine starts, so logging and showUnregisteredPart are on
    /// from the first frame. Every coroutine below is started in this same frame; the ones defined
    /// here wait on the level counter, not on each other.
    /// </summary>
    private void Start() {
        // 개발자모드
        SetDebugMode();

        // 불러오기
        StartCoroutine(Level1.Go(1));
        StartCoroutine(Level2.Go(2));
        StartCoroutine(Level3.Go(3));
        StartCoroutine(loadCar());
        StartCoroutine(setPartCategory());
        StartCoroutine(wheel());
        StartCoroutine(start());
    }

    private void Update() {
        // 백버튼 클릭
        if (Application.platform == RuntimePlatform.Android) {
            // On Android, Escape is the back key. Any of Home, Escape or Menu hands control to the
            // host; the platform check keeps this off in the editor.
            if (Input.GetKeyDown(KeyCode.Home)
            ||Input.GetKeyDown(KeyCode.Escape)
            ||Input.GetKeyDown(KeyCode.Menu)) {
                AndroidJavaClass ajc = new AndroidJavaClass("com.dorrarix.indicar.UnityPlayerActivity");
                ajc.CallStatic("menuClicked");
            }
        }
    }

    // 디버그 모드
    public void SetDebugMode() {
        // Start always calls this, so all three logger channels are always enabled.
        MyLogger.bLogGreen = true;
        MyLogger.bLogRed = true;
        MyLogger.bLog = true;
        showUnregisteredPart = true;
    }

}
