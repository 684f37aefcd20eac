using Xunit;

public class LaunchTests
{
    [Fact]
    public void NewSceneOpensTheCarWithPricedPartsAndWheels()
    {
        string output = App.New("elentra", "wait 150", "show MainCanvas", "show elentra");
        Assert.Contains("8:level", output);
        Assert.Contains("MainCanvas Canvas:on", output);
        Assert.Contains("Image:part_frontbumper_aero", output);
        Assert.Contains("frontbumper:2", output);
        Assert.Contains("wheel_mesh18 Button RawImage:wheel_mesh18.png", output);
        Assert.Contains("part_frontbumper_aero (inactive) Renderer:default pos(0,0.45,2.15)\n    colorable Renderer:white", output);
    }
}
