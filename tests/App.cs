using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example as a user does: the server stand-in on a free loopback port, the app with launch
// extras, typed lines on its standard input; returns what it printed.
public static class App
{
    public const string SaveElentra = "5e1a00000000000000000001";
    public const string SaveKestrel = "5e1a00000000000000000002";
    public static readonly string Url;
    static readonly GameServer server;

    static App()
    {
        int port = FreePort();
        server = GameServer.Start(port);
        Url = "http://127.0.0.1:" + port;
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public static string Run(string extras, params string[] input)
    {
        return RunIn(null, extras, input);
    }

    // As Run, on a device set to that locale.
    public static string RunIn(string locale, string extras, params string[] input)
    {
        Session app = new Session(Url, locale, extras);
        app.Type(input);
        return app.End();
    }

    public const string NewScene = "scene=new_scene email=demo.user@example.com login_method=naver car_name=";

    public static string New(string car, params string[] input)
    {
        return Run(NewScene + car, input);
    }

    // Each text must appear after the one before it: the shows print in the order they were typed.
    public static void InOrder(string output, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            int i = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(i >= 0, "missing in order: " + text + "\n" + output);
            at = i + text.Length;
        }
    }

    public static string Post(string route, string json)
    {
        using HttpClient client = new HttpClient();
        return client.PostAsync(Url + "/" + route, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
    }
}

// One run of the app against the server at url; its lines may be typed while it runs.
public sealed class Session
{
    readonly StringBuilder output = new StringBuilder();
    readonly Process app;

    public Session(string url, string locale, string extras)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "example.dll " + extras)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.Environment["INDICAR_SERVER"] = url;
        if (locale != null)
        {
            start.Environment["LC_ALL"] = locale;
        }
        app = Process.Start(start);
        app.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        app.BeginOutputReadLine();
    }

    public void Type(params string[] input)
    {
        foreach (string line in input)
        {
            app.StandardInput.WriteLine(line);
        }
        app.StandardInput.Flush();
    }

    // Waits until the app has printed that text.
    public void WaitFor(string text)
    {
        for (int i = 0; i < 600 && !Printed().Contains(text, StringComparison.Ordinal); i++)
        {
            Thread.Sleep(100);
        }
        Assert.Contains(text, Printed());
    }

    string Printed()
    {
        lock (output) return output.ToString();
    }

    // Ends the input and returns all that the app printed.
    public string End()
    {
        app.StandardInput.Close();
        Assert.True(app.WaitForExit(120000), "the app did not end");
        app.WaitForExit();
        app.Dispose();
        return Printed();
    }
}
