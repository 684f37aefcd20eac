/*
 * Each test here hands App a launch target and a list of script commands (waits, shows, calls, key
 * presses) and checks text fragments in the dump those commands print. The tests cover opening a
 * car in a new scene and loading a saved design by number with the shared login arguments in Demo.
 * They also cover the same load under a German locale, picking a car through the debug entry, and
 * both ways of exiting. Expected fragments encode hierarchy through newlines, indentation and
 * "(inactive)" markers.
 */
using Xunit;

public class LaunchTests
{
    /// <summary>
    /// The leading space lets callers append this directly after their last key=value argument
    /// without adding a separator.
    /// </summary>
    const string Demo = " email=demo.user@example.com login_method=naver";

    [Fact]
    public void NewSceneOpensTheCarWithPricedPartsAndWheels()
    {
        // Every show comes after wait 150, so the dumps reflect the scene after that wait rather
        // than its first frame.
        string output = App.New("elentra", "wait 150", "show MainCanvas", "show elentra");
        Assert.Contains("8:level", output);
        Assert.Contains("MainCanvas Canvas:on", output);
        Assert.Contains("Image:part_frontbumper_aero", output);
        Assert.Contains("frontbumper:2", output);
        Assert.Contains("wheel_mesh18 Button RawImage:wheel_mesh18.png", output);
        // The newline plus the four-space indent ties the white colorable renderer to the inactive
        // aero bumper as its child, not to some other node.
        Assert.Contains("part_frontbumper_aero (inactive) Renderer:default pos(0,0.45,2.15)\n    colorable Renderer:white", output);
    }

    [Fact]
    public void LoadSceneAppliesTheSavedDesign()
    {
        // The scene number is App.SaveElentra, so the expected hood colour, price and slider value
        // all depend on the design that save holds.
        string output = App.Run("scene=load_scene scene_number=" + App.SaveElentra + " car_name=elentra" + Demo,
            "wait 150", "show WishList", "show SuspensionSlider", "show elentra/normal_hood", "show elentra/normal_frontbumper", "show elentra/normal_grill");
        Assert.Contains("8:level", output);
        Assert.Contains("part_muffler_dual Image:-", output);
        Assert.Contains("PriceLabel Text:\"570,000\"", output);
        Assert.Contains("SuspensionSlider Slider:0.1", output);
        Assert.Contains("normal_hood Renderer:default pos(0,1.05,1.45)\n  colorable Renderer:ColorPickerMat rgb(0.8,0.1,0.1)", output);
        // the saved bumper in place of the normal one, and the grill it switches off
        Assert.Contains("normal_frontbumper (inactive)", output);
        Assert.Contains("normal_grill (inactive)", output);
    }

    [Fact]
    public void LoadSceneReadsTheSavedSuspensionAlikeOnACommaDecimalDevice()
    {
        // The locale uses comma decimals, yet the expected slider value and position still print
        // with dots, so the saved suspension must read the same regardless of culture.
        string output = App.RunIn("de_DE.UTF-8", "scene=load_scene scene_number=" + App.SaveElentra + " car_name=elentra" + Demo,
            "wait 150", "show SuspensionSlider", "show elentra/normal_hood");
        Assert.Contains("SuspensionSlider Slider:0.1", output);
        Assert.Contains("normal_hood Renderer:default pos(0,1.05,1.45)", output);
    }

    [Fact]
    public void DebugPickOpensThatCarWithoutLaunchExtras()
    {
        // The car is chosen by a call after starting with the bare debug argument, and the LED
        // part for kestrel must still appear.
        string output = App.Run("debug", "call DebugScript.selectCar kestrel", "wait 150", "show MainCanvas/PartRightPanel/led");
        Assert.Contains("8:level", output);
        Assert.Contains("Image:part_led_blue", output);
    }

    [Theory]
    [InlineData("call MainScript.exit")]
    [InlineData("key Escape")]
    public void ExitHandsTheAppBack(string input)
    {
        // Both inputs must print the menuClicked hand-back and leave MainCanvas no longer on; wait
        // 5 gives the exit time before the final show.
        string output = App.New("elentra", "wait 150", input, "wait 5", "show MainCanvas");
        Assert.Contains("UnityPlayerActivity.menuClicked", output);
        Assert.DoesNotContain("MainCanvas Canvas:on", output);
    }
}
