// Stands in for the game's server: plain HTTP on 127.0.0.1 serving users, cars, parts, wheels,
// saves and the bundle and image files, read from data/ beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer {
    static readonly string[] corners = { "FrontL", "FrontR", "RearL", "RearR" };
    readonly string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
    readonly HttpListener listener = new HttpListener();
    readonly string host;
    readonly JsonArray users, cars, wheels;
    readonly List<JsonObject> saves = new List<JsonObject>();
    readonly List<JsonObject> statuses = new List<JsonObject>();
    readonly List<JsonObject> buys = new List<JsonObject>();

    public static void Main(string[] args) {
        int port = args.Length > 0 ? int.Parse(args[0]) : 9000;
        Start(port);
        Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static GameServer Start(int port) {
        var server = new GameServer(port);
        server.listener.Start();
        new Thread(server.Loop) { IsBackground = true }.Start();
        return server;
    }

    public void Stop() {
        listener.Close();
    }

    GameServer(int port) {
        host = "127.0.0.1:" + port + "/";
        listener.Prefixes.Add("http://" + host);
        users = Read("users.json");
        cars = Read("cars.json");
        wheels = Read("wheels.json");
        foreach (JsonObject save in Read("saves.json")) {
            StoreSave(save);
        }
    }

    JsonArray Read(string name) {
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, name))).AsArray();
    }

    void Loop() {
        while (true) {
            HttpListenerContext ctx;
            try {
                ctx = listener.GetContext();
            } catch (Exception) {
                return;
            }
            Handle(ctx);
        }
    }

    void Handle(HttpListenerContext ctx) {
        var req = ctx.Request;
        string path = string.Join("/", Uri.UnescapeDataString(req.Url.AbsolutePath).Split('/', StringSplitOptions.RemoveEmptyEntries));
        Console.WriteLine(req.HttpMethod + " /" + path);
        int status = 200;
        byte[] body;
        string type = "application/json; charset=utf-8";
        try {
            string file = Path.Combine(dataDir, path);
            if (req.HttpMethod == "GET" && path.StartsWith("files/") && File.Exists(file)) {
                body = File.ReadAllBytes(file);
                type = file.EndsWith(".png") ? "image/png" : "application/octet-stream";
            } else {
                JsonObject input = new JsonObject();
                if (req.HttpMethod == "POST") {
                    string text = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                    input = JsonNode.Parse(text == "" ? "{}" : text).AsObject();
                }
                JsonNode reply = Route(req.HttpMethod + " " + path, input, ref status);
                body = Encoding.UTF8.GetBytes(reply == null ? "null" : reply.ToJsonString());
            }
        } catch (Exception e) {
            Console.WriteLine(e);
            status = 500;
            body = Encoding.UTF8.GetBytes(new JsonObject { ["error"] = e.Message }.ToJsonString());
        }
        try {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        } catch (Exception) {
        }
    }

    JsonNode Route(string route, JsonObject input, ref int status) {
        JsonNode reply;
        switch (route) {
            case "POST user/search_user":
                JsonObject found = Find(users, "email", Str(input["email"]));
                if (found == null) {
                    status = 404;
                    return new JsonObject { ["content"] = null };
                }
                JsonObject content = (JsonObject)found.DeepClone();
                content["profile_img_url"] = "http://" + host + Str(found["profile_img_url"]);
                return new JsonObject { ["content"] = content };
            case "POST status/insert":
                return Record(statuses, input);
            case "POST buy/upload_buy":
                return Record(buys, input);
            case "POST car/get_car":
                reply = CarReply(Find(cars, "car_name", Str(input["car_name"])));
                break;
            case "POST part/search_part":
                JsonObject car = Find(cars, "car_name", Str(input["car_name"]));
                return new JsonArray((car == null ? new JsonArray() : car["parts"].AsArray()).Select(p => (JsonNode)new JsonObject {
                    ["part_name"] = Str(p["part_name"]),
                    ["price"] = p["price"].DeepClone(),
                    ["img_url"] = "http://" + host + Str(p["img_url"]) }).ToArray());
            case "GET wheel/get_wheel_category":
                return new JsonArray(wheels.Select(w => Str(w["category_name"])).Distinct()
                    .Select(c => (JsonNode)new JsonObject { ["category_name"] = c }).ToArray());
            case "POST wheel/get_wheel":
                string carName = Str(input["car_name"]);
                return new JsonArray(wheels.Where(w => w["cars"].AsArray().Any(c => Str(c) == carName)).Select(w => (JsonNode)new JsonObject {
                    ["wheel_name"] = Str(w["wheel_name"]),
                    ["category_name"] = Str(w["category_name"]),
                    ["file_url"] = host + Str(w["file_url"]),
                    ["img_url"] = host + Str(w["img_url"]),
                    ["asset_version"] = w["asset_version"].DeepClone(),
                    ["movement"] = Str(w["movement"]) }).ToArray());
            case "POST save/search_save":
                reply = saves.Find(s => Str(s["_id"]) == Str(input["_id"]))?.DeepClone();
                break;
            case "POST save/load_save":
                return new JsonArray(saves.Where(s => Str(s["email"]) == Str(input["email"])).Select(s => s.DeepClone()).ToArray());
            case "POST save/remove_save":
                return new JsonObject { ["removed"] = saves.RemoveAll(s => Str(s["_id"]) == Str(input["_id"])) };
            case "POST save/upload_save":
                input.Remove("_id");
                input.Remove("date");
                return StoreSave(input).DeepClone();
            default:
                status = 404;
                return new JsonObject { ["error"] = "no route " + route };
        }
        if (reply == null) {
            status = 404;
        }
        return reply;
    }

    JsonObject CarReply(JsonObject car) {
        if (car == null) {
            return null;
        }
        var reply = new JsonObject();
        foreach (string key in new[] { "car_name", "default_color", "default_wheel" }) {
            reply[key] = Str(car[key]);
        }
        reply["file_url"] = host + Str(car["file_url"]);
        reply["asset_version"] = car["asset_version"].DeepClone();
        JsonObject positions = car["wheel_positions"] as JsonObject;
        reply["set_position"] = positions != null && corners.All(positions.ContainsKey) ? "true" : "false";
        if (positions != null) {
            foreach (string corner in corners) {
                for (int i = 0; i < 3; i++) {
                    reply[corner + "XYZ"[i]] = Str(positions[corner][i]);
                }
            }
        }
        return reply;
    }

    JsonObject Record(List<JsonObject> list, JsonObject input) {
        JsonObject record = (JsonObject)input.DeepClone();
        record["_id"] = NewId();
        record["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        list.Add(record);
        return (JsonObject)record.DeepClone();
    }

    JsonObject StoreSave(JsonObject input) {
        JsonObject save = (JsonObject)Stringify(input);
        if (Str(save["_id"]) == "") {
            save["_id"] = NewId();
        }
        if (Str(save["date"]) == "") {
            save["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }
        foreach (string key in new[] { "parts", "PartColors", "partsPosition" }) {
            if (!(save[key] is JsonArray)) {
                save[key] = new JsonArray();
            }
        }
        decimal total = 0;
        foreach (JsonObject part in save["parts"].AsArray().OfType<JsonObject>()) {
            decimal.TryParse(Str(part["price"]), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal price);
            total += price;
        }
        save["total_price"] = (long)Math.Round(total);
        saves.Add(save);
        return save;
    }

    static JsonNode Stringify(JsonNode node) {
        if (node is JsonObject obj) {
            var copy = new JsonObject();
            foreach (var field in obj) {
                copy[field.Key] = Stringify(field.Value);
            }
            return copy;
        }
        if (node is JsonArray arr) {
            return new JsonArray(arr.Select(Stringify).ToArray());
        }
        return JsonValue.Create(Str(node));
    }

    static string Str(JsonNode node) {
        if (node == null) {
            return "";
        }
        return node is JsonValue value && value.TryGetValue(out string text) ? text : node.ToJsonString();
    }

    static JsonObject Find(JsonArray list, string key, string value) {
        return list.OfType<JsonObject>().FirstOrDefault(item => Str(item[key]) == value);
    }

    static string NewId() {
        return Guid.NewGuid().ToString("N").Substring(0, 24);
    }
}
