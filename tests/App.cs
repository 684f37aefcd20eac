using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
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
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServer.Start(port);
        Url = "http://127.0.0.1:" + port;
    }

    public static string Run(string extras, params string[] input)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "example.dll " + extras)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.Environment["INDICAR_SERVER"] = Url;
        using Process app = Process.Start(start);
        StringBuilder output = new StringBuilder();
        app.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        app.BeginOutputReadLine();
        foreach (string line in input)
        {
            app.StandardInput.WriteLine(line);
        }
        app.StandardInput.Close();
        Assert.True(app.WaitForExit(120000), "the app did not end");
        app.WaitForExit();
        return output.ToString();
    }

    public static string New(string car, params string[] input)
    {
        return Run("scene=new_scene email=demo.user@example.com login_method=naver car_name=" + car, input);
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
