/*
 * These tests exercise the save canvas, buying, leaving, My page and the saved-design list, mixing
 * UI scripts with direct calls to the save endpoints through App.Post. TwoParts and With build a
 * shared opening that picks the sport bumper and carbon hood, and Saves fetches one user's saved
 * designs as a JSON array. Some tests take a save's position in that array and click the row with
 * the same index, so they rely on the on-screen list and the endpoint returning saves in the same
 * order. The server-down test starts its own GameServer and Session so it can stop the server
 * partway through.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The bumper is priced at 350,000 and the hood at 280,000, so a run built on this prefix has
    /// two parts worth 630,000.
    /// </summary>
    static readonly string[] TwoParts = { "wait 150", "click frontbumper", "click part_frontbumper_sport", "click hood", "click part_hood_carbon" };

    /// <summary>
    /// The shared prefix always runs first and the given commands follow it.
    /// </summary>
    static string[] With(params string[] lines) => TwoParts.Concat(lines).ToArray();

    /// <summary>
    /// The reply is parsed as an array, so a user with no saves yields Count 0.
    /// </summary>
    static JsonArray Saves(string email) => JsonNode.Parse(App.Post("save/load_save", "{\"email\":\"" + email + "\"}")).AsArray();

    [Fact]
    public void SavePostsTheDesignReloadsMyPageAndClosesLater()
    {
        // The six-character random suffix makes the slot name unique, so the Single lookup below
        // finds exactly this save even when earlier saves exist.
        string slot = "slot" + Guid.NewGuid().ToString("N").Substring(0, 6);
        // The count taken before saving is the row index clicked later to load the new save back,
        // which assumes new saves go to the end of the list.
        int index = Saves("demo.user@example.com").Count;
        // save_step1_ok runs once with the name empty, which must leave step 1 open, and again
        // after the slot name is set. wait 180 comes before the next show, by which point
        // confirm_save must be inactive.
        string output = App.New("elentra", "wait 150", "click ColorButton", "click blue",
            "click frontbumper", "click part_frontbumper_sport", "click ColorButton", "click red",
            "click hood", "click part_hood_carbon", "set SuspensionSlider 0.2", "call assetCotrollerCar.SliderButton",
            "call CanvasManager.showSaveCanvas", "call select_tune.load_tune", "wait 2", "show SaveCanvas",
            "call select_tune.show_confirm_save", "call select_tune.save_step1_ok", "show confirm_save",
            "set Edittext_slotname " + slot, "call select_tune.save_step1_ok", "wait 2", "show confirm_save", "show Vetical_savedata",
            "wait 180", "show confirm_save",
            "call select_tune.show_confirm_exit", "show SaveCanvas",
            "click Vetical_savedata/#" + index + "/Button_load", "wait 150", "show elentra/part_frontbumper_sport");
        // 630,000 is 350,000 for the bumper plus 280,000 for the hood, and the same figures must
        // reappear on the saved row.
        App.InOrder(output, "SaveCanvas Canvas:on", "GridLayout_0", "Panel_part_frontbumper_sport", "Label_price Text:\"350,000\"",
            "Panel_part_hood_carbon", "Label_price Text:\"280,000\"", "Label_PartCount Text:\"총 2개 부품\"", "Label_TotalPrice Text:\"630,000\"",
            // an empty name is ignored
            "confirm_save\n  confirm_save_step_1\n    Edittext_slotname\n  confirm_save_step_2 (inactive)",
            "confirm_save\n  confirm_save_step_1 (inactive)\n    Edittext_slotname\n  confirm_save_step_2\n",
            "Text_name Text:\"" + slot + "\"", "Text_Count Text:\"총 2개 부품\"", "Text_TotalPrice Text:\"630,000\"",
            "confirm_save (inactive)",
            // saved: leaving closes at once, without asking
            "SaveCanvas Canvas:off", "confirm_exit (inactive)",
            // loaded back from My page: the bumper's colour rebuilt from the saved values
            "part_frontbumper_sport Renderer:red rgb(1,0,0) pos(0,0.65,2.1)\n  colorable Renderer:ColorPickerMat rgb(1,0,0)");
        // Single fails if the unique name was stored zero times or more than once, so a doubled
        // post would also fail here.
        JsonNode save = Saves("demo.user@example.com").Single(s => (string)s["name"] == slot);
        Assert.Equal("elentra", (string)save["car_name"]);
        Assert.Equal("blue", (string)save["all_material"]);
        // The suspension comes back as the text 0.2, the value set on the slider before
        // SliderButton was called.
        Assert.Equal("0.2", (string)save["suspension"]);
        Assert.Equal(630000, (int)save["total_price"]);
        JsonNode bumper = save["parts"].AsArray().Single(p => (string)p["part_name"] == "part_frontbumper_sport");
        // The bumper's slot 1 holds the red picked for it, while slot 2 still holds the blue
        // chosen for all before the bumper was selected.
        Assert.Equal("red", (string)bumper["colorable1Mat"]);
        Assert.Equal("blue", (string)bumper["colorable2Mat"]);
        Assert.Contains(save["PartColors"].AsArray(), c => (string)c["name"] == "blue" && (string)c["part_category"] == "all");
        Assert.Contains(save["PartColors"].AsArray(), c => (string)c["name"] == "red" && (string)c["part_category"] == "frontbumper");
        Assert.Contains(save["partsPosition"].AsArray(), p => (string)p["part_name"] == "part_hood_carbon" && (string)p["y"] == "1.15");
    }

    [Fact]
    public void BuyRefusesAnEmptyEmailThenPostsTheRequest()
    {
        // The email field is set to empty text and buy_step2_ok is called, and the dump must stay
        // on step 2. The request later posted still carries the account email, after buy_step1_ok
        // is called again.
        string output = App.New("elentra", "wait 150", "click frontbumper", "click part_frontbumper_sport", "click hood", "click part_hood_carbon",
            "call CanvasManager.showSaveCanvas", "call select_tune.load_tune",
            "call select_tune.show_confirm_buy", "call select_tune.nearest_toggle", "call select_tune.buy_step1_ok", "show confirm_buy",
            "set Text_email  ", "call select_tune.buy_step2_ok", "show confirm_buy",
            "call select_tune.buy_step1_ok", "call select_tune.buy_step2_ok", "wait 2", "show confirm_buy");
        App.InOrder(output, "confirm_buy\n", "confirm_buy_step_2\n    Text_placeholder Text:\"demo.user@example.com\"\n    Text_email Text:\"demo.user@example.com\"",
            // an empty email is refused: still at the email step
            "confirm_buy\n", "confirm_buy_step_2\n", "Text_email Text:\"\"\n  confirm_buy_step_3 (inactive)",
            "\"contact_email\":\"demo.user@example.com\"", "\"nearest\":true",
            "{\"part_name\":\"part_frontbumper_sport\",\"part_category\":\"frontbumper\",\"price\":350000",
            "\"part_name\":\"part_hood_carbon\"", "\"_id\":",
            "confirm_buy_step_2 (inactive)", "confirm_buy_step_3\n");
        // Exactly one dump line carries contact_email, so the refused attempt must not have sent a
        // request.
        Assert.Single(output.Split('\n'), l => l.Contains("\"contact_email\""));
    }

    [Fact]
    public void LeavingAsksFirstAndTrashOrMagnifyDropsAPart()
    {
        // Cancelling the first exit prompt keeps the canvas on. Trash on the bumper removes it
        // from the save grid, the wish list and the car, and magnify on the hood empties the wish
        // list to 0. The second exit prompt is accepted and closes the canvas.
        string output = App.New("elentra", With("call CanvasManager.showSaveCanvas", "call select_tune.load_tune", "wait 2",
            "call select_tune.show_confirm_exit", "show confirm_exit", "call select_tune.exit_step1_cancel", "show SaveCanvas",
            "click Panel_part_frontbumper_sport/Button_trash", "wait 2", "show Panel_scroll_snap", "show Label_PartCount", "show WishList",
            "show elentra/normal_frontbumper", "show elentra/part_frontbumper_sport",
            "click Panel_part_hood_carbon/Button_magnify", "wait 2", "show WishList", "show elentra/part_hood_carbon",
            "call select_tune.show_confirm_exit", "call select_tune.exit_step1_ok", "wait 1", "show SaveCanvas"));
        App.InOrder(output, "confirm_exit\n  confirm_exit_step_1\n", "SaveCanvas Canvas:on", "confirm_exit (inactive)",
            "Panel_scroll_snap\n  GridLayout_0\n    Panel_part_hood_carbon\n", "Label_PartCount Text:\"총 1개 부품\"",
            "WishListLayout\n    part_hood_carbon", "PriceLabel Text:\"280,000\"",
            "normal_frontbumper Renderer", "part_frontbumper_sport (inactive)",
            "WishListLayout\n  PriceLabel Text:\"0\"", "part_hood_carbon (inactive)",
            "SaveCanvas Canvas:off\n  Panel_script\n    Panel_scroll_snap\n  left");
        // The check covers only the text after the updated part count, because the bumper panel
        // legitimately appears in the dumps before the trash click.
        Assert.DoesNotContain("Panel_part_frontbumper_sport", output.Substring(output.IndexOf("Label_PartCount Text:\"총 1개")));
    }

    [Fact]
    public void MyPageShowsProfileAndSavesAndSlidesInAndOut()
    {
        // MyPagePanel is shown six times after the MyPageCanvas dump, covering opening, the
        // savedata and faq subpanels, a tap that closes it, and a toggle that reopens it.
        string output = App.New("elentra", "wait 150", "show MyPageCanvas", "call MyPageCanvas.Clicked", "wait 2", "show MyPagePanel",
            "wait 20", "show MyPagePanel", "call MyPageCanvas.show_savedata", "show MyPagePanel", "call MyPageCanvas.show_faq",
            "show MyPagePanel", "tap", "wait 30", "show MyPagePanel", "call MyPageCanvas.toggle_canvas", "wait 30", "show MyPagePanel");
        // Splitting on the panel name gives one piece per dump. panels[0] comes from the
        // MyPageCanvas dump and panels[1] through panels[6] follow the six shows in order.
        string[] panels = output.Split("MyPagePanel").Skip(1).ToArray();
        // The first save's parts, 350,000 and 220,000, add up to the 570,000 total shown for it.
        App.InOrder(output, "MyPagePanel pos(-720,540,0)", "Static0 RawImage:profile.png", "ProfileText Text:\"아이디\\nDemo User\"",
            "Save3 at(0,340.2)", "Save4 at(", "scale(1.8,1.8)",
            "Text_name Text:\"street\"", "Text_date Text:\"2024-05-01 10:30\"", "Text_Count Text:\"총 2개 부품\"",
            "Text_TotalPrice Text:\"570,000\"", "Text_Parts Text:\"part_frontbumper_sport:350,000\\npart_muffler_dual:220,000\\n\"",
            "Text_name Text:\"track\"", "Text_TotalPrice Text:\"565,000\"");
        // Two waits after Clicked, the panel must be at neither the closed x of -720 nor the open
        // x of 0, so it is still sliding.
        Assert.DoesNotContain("pos(-720,540,0)", panels[1].Split('\n')[0]);
        Assert.DoesNotContain("pos(0,540,0)", panels[1].Split('\n')[0]);
        Assert.StartsWith(" pos(0,540,0)\n", panels[2]);
        Assert.Contains("Panel_main (inactive)", panels[3]);
        Assert.Contains("\n  Panel_savedata\n", panels[3]);
        Assert.Contains("Panel_savedata (inactive)", panels[4]);
        Assert.Contains("\n  Panel_faq\n", panels[4]);
        Assert.StartsWith(" pos(-720,540,0)\n", panels[5]);
        Assert.Contains("\n  Panel_main\n", panels[5]);
        Assert.StartsWith(" pos(0,540,0)\n", panels[6]);
    }

    [Fact]
    public void RemoveWithTheServerDownKeepsTheListShown()
    {
        // A private GameServer on a free port lets this test stop it while the app session keeps
        // running.
        int port = App.FreePort();
        GameServer server = GameServer.Start(port);
        Session app = new Session("http://127.0.0.1:" + port, null, App.NewScene + "elentra");
        app.Type("wait 150", "show Vetical_savedata");
        // The street row must appear before the server is stopped, so the list was filled while
        // the server was still reachable.
        app.WaitFor("Text_name Text:\"street\"");
        server.Stop();
        app.Type("click Vetical_savedata/#0/Button_remove", "wait 2", "show Vetical_savedata");
        string text = app.End();
        // Only the last list dump is checked, and the street row must still be there after the
        // remove failed.
        Assert.Contains("Text_name Text:\"street\"", text.Substring(text.LastIndexOf("Vetical_savedata")));
    }

    [Fact]
    public void LoadReloadsTheCarWithTheSaveAndRemoveDropsIt()
    {
        // raised first: the save's suspension is applied to the new car from rest
        string output = App.New("elentra", "wait 150", "set SuspensionSlider 0.2", "call assetCotrollerCar.SliderButton",
            "click Vetical_savedata/#0/Button_load", "wait 120", "show WishList", "show SuspensionSlider", "show elentra/normal_hood",
            "click Vetical_savedata/#1/Button_load", "wait 120", "show WishList", "show SuspensionSlider", "show kestrel",
            "show PartCategoryGrid/spoiler", "show PartCategoryGrid/hood", "show WheelListLayout");
        // Loading row 0 gives 570,000 and slider 0.1, and row 1 switches to kestrel at 565,000 and
        // -0.05. The grid and wheel list must then show kestrel's badge count of 1 and its own
        // wheels.
        App.InOrder(output, "part_frontbumper_sport Image", "part_muffler_dual Image", "PriceLabel Text:\"570,000\"", "SuspensionSlider Slider:0.1",
            "normal_hood Renderer:default pos(0,1.05,1.45)\n  colorable Renderer:ColorPickerMat rgb(0.8,0.1,0.1)",
            "part_frontbumper_widebody Image", "part_led_blue Image", "PriceLabel Text:\"565,000\"", "SuspensionSlider Slider:-0.05",
            "kestrel Renderer", "normal_frontbumper (inactive)", "part_frontbumper_widebody Renderer:red rgb(1,0,0) pos(0,0.4,2.3)",
            "normal_spoiler Renderer:default pos(0,1.05,-2.25)\n    colorable Renderer:ColorPickerMat rgb(0,0,0)", "normal_led (inactive)",
            // the loaded car's own badges, counted once, and its own wheels
            "spoiler Image:- Button\n  New Game Object Button Image:1 at(70.6,11.1)\nhood Image:- Button\nWheelListLayout\n"
            + "  classic (inactive)\n    wheel_kestrel17 Button RawImage:wheel_kestrel17.png\n  sport (inactive)\n    wheel_sport5");

        // A save with no parts is created directly for a second user, and its _id is kept so the
        // clicked row and the final lookup both refer to this save.
        string id = (string)JsonNode.Parse(App.Post("save/upload_save",
            "{\"email\":\"test.user@example.com\",\"name\":\"gone\",\"car_name\":\"elentra\",\"parts\":[]}"))["_id"];
        // The row to click is this save's position in the second user's list as the endpoint
        // returns it.
        int index = Saves("test.user@example.com").Select(s => (string)s["_id"]).ToList().IndexOf(id);
        // The launch arguments name the second user, so the list shown holds that user's saves,
        // and quit ends the run.
        output = App.Run("scene=new_scene email=test.user@example.com login_method=naver car_name=elentra", "wait 150",
            "show Vetical_savedata", "click Vetical_savedata/#" + index + "/Button_remove", "wait 2", "show Vetical_savedata", "quit");
        Assert.Contains("Text_name Text:\"gone\"", output);
        Assert.DoesNotContain("Text_name Text:\"gone\"", output.Substring(output.LastIndexOf("Vetical_savedata")));
        // After the remove, search_save for the kept _id must answer with the literal text null.
        Assert.Equal("null", App.Post("save/search_save", "{\"_id\":\"" + id + "\"}"));
    }
}
