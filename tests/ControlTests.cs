/*
 * Runs the app end to end through App.New: each test types command lines (waits, clicks, calls,
 * sets, shows, scrolls, touches) into one run of the elentra new-car scene and checks what it
 * printed. App.InOrder checks that texts come in the order their show commands were typed, while
 * Assert.Contains finds a line anywhere in the output. One test instead starts its own GameServer
 * on a free port and feeds a Session in steps, so it can stop and restart that server during the
 * run. All the other tests share App's server, and tests do not run in parallel.
 */
using Xunit;

public class ControlTests
{
    [Fact]
    public void WheelIsDownloadedFittedReplacedPaintedAndTurned()
    {
        string output = App.New("elentra", "wait 150", "click wheel", "click ColorButton", "click sport", "show WishList", "show WheelPanel",
            "click wheel_mesh18", "show LoadingCircle", "wait 2", "show LoadingCircle", "click wheel_sport5", "wait 2",
            "click rim", "click ColorRightPanel/wheel/gold", "call MainScript.Test", "wait 3", "show elentra");
        // The first show of LoadingCircle comes right after the click on wheel_mesh18 and must
        // print it active. The second comes two waits later and must print it inactive.
        App.InOrder(output, "WishList (inactive)", "WheelPanel\n", "    sport\n      wheel_sport5 Button", "LoadingCircle\n", "LoadingCircle (inactive)\n");
        // Only the text from the last elentra Renderer line on is checked. This keeps wheel names
        // printed earlier by the WheelPanel show from failing the DoesNotContain checks.
        string car = output.Substring(output.LastIndexOf("elentra Renderer"));
        // Neither the wheel the car starts with nor the first one clicked may remain on the car
        // once wheel_sport5 has replaced them.
        Assert.DoesNotContain("wheel_elentra16", car);
        Assert.DoesNotContain("wheel_mesh18", car);
        // Only the corners turn; the rims are painted, the tires are not.
        Assert.Contains("  wheel_sport5 Renderer:default\n    FrontL Renderer:default pos(-0.78,0.33,1.32) rot(83.333,0,0)\n"
            + "      rim Renderer:default pos(-0.78,0.33,1.32)\n        colorable Renderer:gold rgb(1,0.84,0) pos(-0.78,0.33,1.32)\n"
            + "      tire Renderer:default pos(-0.78,0.33,1.32)\n", car);
        // The rear corner gets the same turn as FrontL, at its own position.
        Assert.Contains("    RearR Renderer:default pos(0.78,0.33,-1.28) rot(83.333,0,0)\n", car);
    }

    [Fact]
    public void AFailedWheelDownloadEndsTheCircleAndCanBeTriedAgain()
    {
        // This server is private, on its own port, so stopping it leaves the shared App server
        // running for the other tests.
        int port = App.FreePort();
        GameServer server = GameServer.Start(port);
        Session app = new Session("http://127.0.0.1:" + port, null, App.NewScene + "elentra");
        app.Type("wait 150", "show WheelListLayout");
        // Waits until the wheel list is printed, so the wheel data has arrived before the server
        // goes away.
        app.WaitFor("wheel_mesh18 Button");
        // With the server stopped, the wheel download in the next step fails.
        server.Stop();
        app.Type("click wheel", "click sport", "click wheel_mesh18", "wait 2", "show LoadingCircle");
        // The leading newline matches only a LoadingCircle line of its own, active or not. So this
        // waits for the show just typed.
        app.WaitFor("\nLoadingCircle");
        // Restarted on the same port the app still points at, so the second click can download.
        server = GameServer.Start(port);
        app.Type("click wheel_mesh18", "wait 3", "show elentra");
        string text = app.End();
        server.Stop();
        // The error comes first, then the inactive circle. Then the car dump has wheel_mesh18
        // indented by two, directly under elentra.
        App.InOrder(text, "Wheel WWW download had an error", "LoadingCircle (inactive)", "elentra Renderer", "\n  wheel_mesh18 Renderer");
    }

    [Fact]
    public void SlidersMoveBodyAndMufflersButNotWheelsBrakesOrShadow()
    {
        string output = App.New("elentra", "wait 150", "set SuspensionSlider 0.3", "call assetCotrollerCar.SliderButton",
            "set MufflerSlider 0.5", "call assetCotrollerCar.MufflerSliderButton", "show elentra",
            "set SuspensionSlider -0.1", "call assetCotrollerCar.SliderButton", "show elentra/normal_hood");
        // CarShadow stays at y 0.01, while the chassis takes the slider's 0.3.
        Assert.Contains("CarShadow Renderer:default pos(0,0.01,0)\n  dontchange_chassis Renderer:default pos(0,0.3,0)\n", output);
        Assert.Contains("normal_hood Renderer:default pos(0,1.25,1.45)", output);
        Assert.Contains("normal_muffler Renderer:default pos(0,0.6,-2.8)", output);
        // The brake line carries no position and the wheel corner keeps its usual place, so
        // neither moved with the sliders.
        Assert.Contains("normal_brake_기본 Renderer:default\n", output);
        Assert.Contains("    FrontL Renderer:default pos(-0.78,0.33,1.32)\n", output);
        // The hood is at y 1.25 with SuspensionSlider at 0.3 and at 0.85 with -0.1. That is 0.4
        // lower, the same as the slider's change.
        Assert.Contains("normal_hood Renderer:default pos(0,0.85,1.45)", output);
    }

    [Fact]
    public void FlareSwitchesEmissionAndImages()
    {
        string output = App.New("elentra", "wait 150", "call assetCotrollerCar.FlareOn", "show elentra/normal_flare", "show LightOn", "show LightOff",
            "call assetCotrollerCar.FlareOff", "show elentra/part_flare_projector", "show LightOn", "show LightOff");
        // After FlareOn the headlight's material instance shows emission, LightOn is on and
        // LightOff is off. After FlareOff the projector part is inactive and the two images swap
        // back.
        App.InOrder(output, "headlight_L Renderer:default (Instance) emission", "LightOn Image:-\nLightOff Image:- off\n",
            "part_flare_projector (inactive) Renderer:default\n  headlight_L Renderer:default (Instance) pos(", "LightOn Image:- off\nLightOff Image:-\n");
    }

    [Fact]
    public void PanelsToggleAndRightCanvasesAreExclusive()
    {
        string output = App.New("elentra", "wait 150", "call MainCanvas.bottomPanelToggle", "show WishList", "show MainCanvas/BottomPanel",
            "call MainCanvas.bottomPanelToggle", "show WishList",
            "call CanvasManager.toggleMufflerCanvas", "call CanvasManager.toggleSuspensionCanvas", "show MufflerControlCanvas", "show SuspensionCanvas",
            "call CanvasManager.wheelDetailToggle", "show SuspensionCanvas", "show WheelDetail2Panel",
            "call CanvasManager.toggleMufflerCanvas", "show WheelDetail2Panel", "show MufflerControlCanvas",
            "call CanvasManager.showMovingCanvas", "show DebugCanvas", "show MovingCanvas",
            "call CanvasManager.showConnectionErrorCanvas", "show MovingCanvas", "show ConnectionErrorCanvas",
            "call CanvasManager.showDebugCanvas", "show ConnectionErrorCanvas", "show DebugCanvas");
        // The bottom panel is checked at its toggled place (0,-48). Each right canvas opened turns
        // off the one opened before: suspension closes muffler, wheel detail closes suspension,
        // muffler closes wheel detail, and so on until DebugCanvas closes ConnectionErrorCanvas.
        App.InOrder(output, "WishList (inactive)", "BottomPanel at(0,-48)", "WishList\n",
            "MufflerControlCanvas Canvas:off", "SuspensionCanvas Canvas:on", "SuspensionCanvas Canvas:off", "WheelDetail2Panel\n",
            "WheelDetail2Panel (inactive)", "MufflerControlCanvas Canvas:on",
            "DebugCanvas Canvas:off", "MovingCanvas Canvas:on", "MovingCanvas Canvas:off", "ConnectionErrorCanvas Canvas:on",
            "ConnectionErrorCanvas Canvas:off", "DebugCanvas Canvas:on");
    }

    [Fact]
    public void PartImageShowsThePartsPictureAndZoomsWithinLimits()
    {
        string output = App.New("elentra", "wait 150", "click hood", "click part_hood_carbon/../#1", "wait 50", "show PartImageCanvas", "wait 10", "show Inready",
            "scroll 1", "wait 1", "show PartImage", "scroll 10", "wait 1", "show PartImage", "scroll -10", "wait 1", "show PartImage",
            "call partController.offPartImg", "show PartImageCanvas", "show MainCanvas",
            "click frontbumper", "click part_frontbumper_sport/../#1", "wait 50", "show PartImage");
        // The part image opens at scale 0.3 with Inready shown, then Inready turns off. A scroll
        // of 1 gives 0.633, a scroll of 10 stops at 2 and a scroll of -10 at 0.3, the two limits.
        // A second part then shows its own image.
        App.InOrder(output, "PartImageCanvas Canvas:on\n  PartImage RawImage:part_hood_carbon.png scale(0.3,0.3)\n  Inready Image:-\n", "Inready Image:- off",
            "scale(0.633,0.633)", "scale(2,2)", "scale(0.3,0.3)", "PartImageCanvas Canvas:off\n  PartImage RawImage:- ", "MainCanvas Canvas:on",
            "PartImage RawImage:part_frontbumper_sport.png");
    }

    [Fact]
    public void DrivePreviewSlidesRoadAndSpinsWheelUntilOff()
    {
        string output = App.New("elentra", "wait 150", "show Road", "call MovingCanvas.rotate", "wait 4",
            "call wheel_rotation.toogle", "show Road", "show elentra/wheel_elentra16/FrontL", "wait 3", "show Road", "show elentra/wheel_elentra16/FrontL");
        // Both FrontL shows read rot(100,0,0) though three waits pass between them, so the wheel
        // stopped turning after wheel_rotation.toogle. Road stays active at z 1.
        App.InOrder(output, "Road (inactive)\n", "Road pos(0,0,1)\nFrontL Renderer:default pos(-0.78,0.33,1.32) rot(100,0,0)\n  rim Renderer:default pos(-0.78,0.33,1.32)\n",
            "Road pos(0,0,1)\nFrontL Renderer:default pos(-0.78,0.33,1.32) rot(100,0,0)\n");
    }

    [Fact]
    public void TouchesShowAndMoveTheCar()
    {
        string output = App.New("elentra", "wait 150", "touch left 0.5 1", "touch right 1 0", "wait 10", "show InfoTouches", "show elentra",
            "release left", "wait 2", "show InfoTouches/LeftText", "show elentra/CarShadow");
        // The touch at left 0.5 1 reads x 0.5 and y 1 in LeftText, and after release left it reads
        // 0 and 0. Meanwhile the car has moved along z and turned about y, and its shadow has
        // moved along z.
        App.InOrder(output, "LeftText Text:\"Left Touch:\\nx: 0.5\\ny: 1\"\n  RightText Text:\"Right Touch:\\nx: 1\\ny: 0\"",
            "elentra Renderer:default pos(0,0,1.167) rot(0,11.667,0)", "LeftText Text:\"Left Touch:\\nx: 0\\ny: 0\"",
            "CarShadow Renderer:default pos(0,0.01,1.25)");
    }
}
