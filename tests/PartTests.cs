/*
 * These tests drive a fresh elentra scene through the part panels, the wish list and the colour
 * panels. App.InOrder then checks the dump, matching the expected fragments one after another so
 * that each state must appear after the one before it. The colour test also saves the design under
 * a name and reads it back through the save/load_save endpoint to check the stored colour list.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class PartTests
{
    [Fact]
    public void PickingPartsShowsThemHidesTheOthersAndSwitchesTheGrill()
    {
        // Picking the sport bumper hides the normal bumper and grill. Picking aero brings the
        // grill back, and clicking aero a second time drops it so the normal bumper returns. The
        // hood steps check that normal_hood_button hides the carbon hood.
        string output = App.New("elentra", "wait 150",
            "click frontbumper", "show PartRightPanel/frontbumper",
            "click part_frontbumper_sport", "show elentra/normal_frontbumper", "show elentra/part_frontbumper_sport",
            "show elentra/normal_grill", "show WishList",
            "click part_frontbumper_aero", "show elentra/normal_grill",
            "click part_frontbumper_aero", "show elentra/part_frontbumper_aero", "show elentra/normal_frontbumper",
            "click hood", "click part_hood_carbon", "show elentra/part_hood_carbon",
            "click normal_hood_button", "show elentra/part_hood_carbon",
            "click muffler", "show MufflerControlCanvas");
        // A leading newline anchors a name at the start of an unindented line, so "\nnormal_grill
        // Renderer" only matches the grill as an active top-level node.
        App.InOrder(output, "\nfrontbumper\n  normal_frontbumper_button",
            "normal_frontbumper (inactive)", "\npart_frontbumper_sport Renderer", "normal_grill (inactive)",
            "part_price Text:\"350,000\"", "PriceLabel Text:\"350,000\"",
            "\nnormal_grill Renderer",
            "part_frontbumper_aero (inactive)", "\nnormal_frontbumper Renderer",
            "\npart_hood_carbon Renderer", "part_hood_carbon (inactive)",
            "MufflerControlCanvas Canvas:on");
    }

    [Fact]
    public void CartAddsAndXRemovesWithTheTotal()
    {
        // part_hood_carbon/../#2 addresses the child at index 2 under the hood part's parent, the
        // control this test clicks to add to the cart. WishListLayout/#0 addresses the first
        // wish-list row, here the hood.
        string output = App.New("elentra", "wait 150",
            "click hood", "click part_hood_carbon/../#2", "click muffler", "click part_muffler_dual/../#2",
            "show WishList", "show elentra/normal_hood",
            "click WishListLayout/#0/x_button", "wait 1", "show WishList", "show elentra/part_hood_carbon", "show elentra/normal_hood");
        // Totals trace as 280,000 plus 220,000 giving 500,000. Removing the hood row leaves
        // 220,000 and puts the normal hood back in place of the carbon one.
        App.InOrder(output, "part_hood_carbon Image", "\"280,000\"", "part_muffler_dual Image", "\"220,000\"",
            "PriceLabel Text:\"500,000\"", "normal_hood (inactive)",
            "WishListLayout\n    part_muffler_dual", "PriceLabel Text:\"220,000\"",
            "part_hood_carbon (inactive)", "\nnormal_hood Renderer");
    }

    [Fact]
    public void ColoursPaintTheSelectionAndAreSaved()
    {
        // The colour target follows the selected category: all, then the aero bumper's second slot
        // via click 2, the tint alpha panel, the brake, and a picker colour on the hood. The
        // shader panel is toggled twice to see it open and then close.
        string output = App.New("elentra", "wait 150",
            "click frontbumper", "click ColorButton", "show ColorRightPanel/all",
            "click ColorRightPanel/all/red", "show elentra/normal_hood",
            "click ColorButtonActivated", "click part_frontbumper_aero", "click ColorButton", "show ColorDetail",
            "click 2", "click ColorRightPanel/all/blue", "show elentra/part_frontbumper_aero",
            "click tint", "click ColorButton", "show ColorRightPanel/alpha",
            "click brake", "click ColorButton", "click ColorRightPanel/brake/orange", "show elentra/normal_brake_기본",
            "click hood", "call ColorPickerTester.colorChanged 1,0,0", "show elentra/normal_hood",
            "call partController.ChangeShader_toggle", "show ChangeShaderPanel",
            "call partController.ChangeShader_toggle", "show ChangeShaderPanel",
            "call select_tune.show_confirm_save", "set Edittext_slotname part-colours", "call select_tune.save_step1_ok", "wait 30");
        // Blue went only to slot 2, so the bumper's slots 1 and 3 still carry the red chosen
        // earlier for all.
        App.InOrder(output, "\nall\n", "colorable Renderer:red",
            "ColorDetail\n", "3 Image:- Button\n",
            "colorable Renderer:red", "colorable2 Renderer:blue", "colorable3 Renderer:red",
            "\nalpha\n", "colorable Renderer:orange",
            "colorable Renderer:ColorPickerMat rgb(1,0,0)",
            "\nChangeShaderPanel\n", "ChangeShaderPanel (inactive)");
        // Last takes the final entry with this name, so older saves under the same name do not
        // make the lookup throw as Single would.
        JsonNode save = JsonNode.Parse(App.Post("save/load_save", "{\"email\":\"demo.user@example.com\"}")).AsArray()
            .Last(s => (string)s["name"] == "part-colours");
        string colours = string.Join(" ", save["PartColors"].AsArray().Select(c => (string)c["part_category"] + ":" + (string)c["name"]));
        // The picker colour on the hood is stored under the name custom, and the all choice is
        // also kept on its own as all_material.
        Assert.Equal("all:red frontbumper:blue brake:orange hood:custom", colours);
        Assert.Equal("red", (string)save["all_material"]);
    }
}
