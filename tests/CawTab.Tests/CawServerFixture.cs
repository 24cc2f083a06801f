/*
 * Starts two CawServer processes through dotnet, each on a loopback port found free by FreePort,
 * and exposes the SOAP URLs that tests store in their settings. Start waits for the server's first
 * output line before it returns, so the listener is running by the time its URL is handed out. The
 * second server reads a temporary data file with one model-7 reader and no events. Dispose kills
 * both processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace CawTab.Tests
{
    /// <summary>
    /// Two CAW web service stand-ins on free loopback ports: one on the stand-in's own data, one on
    /// data that has a reader and no events.
    /// </summary>
    public sealed class CawServerFixture : IDisposable
    {
        readonly List<Process> servers = new List<Process>();

        public string Url { get; }
        public string EmptyUrl { get; }

        public CawServerFixture()
        {
            Url = Start(Path.Combine(AppContext.BaseDirectory, "data.xml"));
            var data = Path.GetTempFileName();
            File.WriteAllText(data, "<CAW ALIAS=\"YOUR_SERVICE_ALIAS\"><READER DIS_ID=\"31\" DIS_NAME=\"Leitor sem eventos\" MODEL=\"7\" /></CAW>");
            EmptyUrl = Start(data);
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        string Start(string data)
        {
            var prefix = $"http://127.0.0.1:{FreePort()}/";
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (var argument in new[] { Path.Combine(AppContext.BaseDirectory, "CawServer.dll"), prefix, data })
                start.ArgumentList.Add(argument);
            var server = Process.Start(start);
            servers.Add(server);
            server.StandardOutput.ReadLine(); // the stand-in says when it listens
            // HttpListener matches any path under its prefix, so the service path appended here
            // reaches the server.
            return prefix + "CAWWebServices/cawwebservices.asmx";
        }

        public void Dispose()
        {
            servers.ForEach(server => server.Kill());
        }
    }
}
