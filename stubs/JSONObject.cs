// Stands in for the third-party JSONObject library, written from its callers in src/.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject {
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public double n;
    public bool b;
    public List<JSONObject> list;
    public List<string> keys;

    static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public JSONObject() { }

    public JSONObject(Type t) {
        type = t;
        list = t == Type.OBJECT || t == Type.ARRAY ? new List<JSONObject>() : null;
        keys = t == Type.OBJECT ? new List<string>() : null;
    }

    public JSONObject(string text) {
        try {
            using (JsonDocument doc = JsonDocument.Parse(text ?? string.Empty)) {
                read(doc.RootElement);
            }
        } catch (JsonException e) {
            UnityEngine.Debug.Log("JSONObject: not JSON (" + e.Message + ")");
        }
    }

    static JSONObject from(JsonElement e) {
        JSONObject obj = new JSONObject();
        obj.read(e);
        return obj;
    }

    void read(JsonElement e) {
        switch (e.ValueKind) {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject()) {
                    keys.Add(p.Name);
                    list.Add(from(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement c in e.EnumerateArray()) list.Add(from(c));
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = e.GetDouble(); break;
            case JsonValueKind.True:
            case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
        }
    }

    public JSONObject this[string key] {
        get {
            if (type != Type.OBJECT) return null;
            int i = keys.IndexOf(key);
            return i < 0 ? null : list[i];
        }
    }

    public JSONObject this[int i] => i >= 0 && i < list.Count ? list[i] : null;

    public int Count => list == null ? -1 : list.Count;

    public void AddField(string name, string val) {
        AddField(name, val == null ? new JSONObject() : new JSONObject(Type.STRING) { str = val });
    }

    public void AddField(string name, int val) {
        AddField(name, new JSONObject(Type.NUMBER) { n = val });
    }

    public void AddField(string name, float val) {
        double d = double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        AddField(name, new JSONObject(Type.NUMBER) { n = d });
    }

    public void AddField(string name, bool val) {
        AddField(name, new JSONObject(Type.BOOL) { b = val });
    }

    public void AddField(string name, JSONObject obj) {
        if (obj == null) return;
        if (type != Type.OBJECT) {
            if (type != Type.ARRAY || list == null) {
                list = new List<JSONObject>();
            }
            keys = new List<string>();
            for (int i = 0; i < list.Count; i++) {
                keys.Add(i.ToString(CultureInfo.InvariantCulture));
            }
            type = Type.OBJECT;
            str = null;
        }
        keys.Add(name);
        list.Add(obj);
    }

    public void Add(JSONObject obj) {
        if (obj == null) return;
        if (type != Type.ARRAY) {
            type = Type.ARRAY;
            list ??= new List<JSONObject>();
            keys = null;
            str = null;
        }
        list.Add(obj);
    }

    public override string ToString() {
        ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
        using (Utf8JsonWriter w = new Utf8JsonWriter(buffer, writerOptions)) {
            write(w);
        }
        return Encoding.UTF8.GetString(buffer.WrittenSpan);
    }

    void write(Utf8JsonWriter w) {
        switch (type) {
            case Type.STRING: w.WriteStringValue(str); break;
            case Type.NUMBER:
                if (n == Math.Floor(n) && Math.Abs(n) < 1e18) {
                    w.WriteNumberValue((long)n);
                } else {
                    w.WriteNumberValue(n);
                }
                break;
            case Type.BOOL: w.WriteBooleanValue(b); break;
            case Type.OBJECT:
                w.WriteStartObject();
                for (int i = 0; i < list.Count; i++) {
                    w.WritePropertyName(keys[i]);
                    list[i].write(w);
                }
                w.WriteEndObject();
                break;
            case Type.ARRAY:
                w.WriteStartArray();
                foreach (JSONObject c in list) c.write(w);
                w.WriteEndArray();
                break;
            default: w.WriteNullValue(); break;
        }
    }
}
