/*
 * Tests the update check against a local feed: a newer version must produce a notice with the
 * update command, an equal version only the name line, and an unreachable feed a failure message.
 * The helper serves one JSON reply, points K8SGENCLI_FEED at it and captures console output.
 */
using Lorreren.K8sGenCli.Extensions;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Lorreren.K8sGenCli.Tests;

public class PackageHelperTests
{
    /// <summary>
    /// Runs the update check against a feed on this machine that lists these versions, or against
    /// a port on [::1] where nothing listens when versions is null; returns what it printed.
    /// </summary>
    private static string CheckUpdate(string? versions)
    {
        // Port 0 makes the system pick a free port; stopping the socket frees it for the
        // HttpListener.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var feed = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
        socket.Stop();
        using var listener = new HttpListener { Prefixes = { feed } };
        if (versions is not null)
        {
            listener.Start();
            // Answers exactly one request, then closes.
            _ = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes($"{{\"versions\":{versions}}}"));
                context.Response.Close();
            });
        }
        Environment.SetEnvironmentVariable("K8SGENCLI_FEED", versions is null ? "http://[::1]:9/" : feed);
        var output = TestProject.CaptureConsole();

        PackageHelper.CheckUpdate();

        return output.ToString();
    }

    [Fact]
    public void Check_update_tells_of_a_newer_version_only_and_goes_on_when_the_feed_fails()
    {
        var newer = CheckUpdate("""["1.0.0", "9.9.9"]""");
        Assert.Contains("New version 9.9.9", newer);
        Assert.Contains("dotnet tool update Lorreren.K8sGenCli --global", newer);

        // The feed's highest version, 1.0.0, is not newer than the running tool, so only the name
        // line prints.
        Assert.Equal("K8sGenCli 1.0.0.0", CheckUpdate("""["0.9.0", "1.0.0"]""").Trim());

        Assert.Contains("Check update FAIL", CheckUpdate(null));
    }
}
