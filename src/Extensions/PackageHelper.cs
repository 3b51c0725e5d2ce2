/*
 * Prints the running tool's version, then asks a package feed for its published versions. If a
 * newer one exists, it prints how to update, and any failure is shown as a single console line
 * rather than thrown.
 */
using Spectre.Console;
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace Lorreren.K8sGenCli.Extensions;

internal static class PackageHelper
{
    public static void CheckUpdate()
    {
        var console = AnsiConsole.Console;
        var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        console.WriteLine($"K8sGenCli {currentVersion}");
        try
        {
            using var httpClient = new HttpClient();
            // K8SGENCLI_FEED replaces the default feed. Because the request path below starts with
            // a slash, only the scheme, host and port of that value are used.
            httpClient.BaseAddress = new Uri(Environment.GetEnvironmentVariable("K8SGENCLI_FEED") ?? "https://packages.example");
            var json = httpClient.GetStringAsync(
                "/nuget/lorreren-packages/v3/flatcontainer/lorreren.k8sgencli/index.json")
                .Result;

            // The last entry of the feed's versions array is taken as the newest. A string that
            // Version cannot parse throws and is reported by the catch below.
            var latestVersion = new Version(Newtonsoft.Json.Linq.JObject.Parse(json)[
                "versions"]
              .ToObject<string[]>().Last());
            if (currentVersion >= latestVersion)
            {
                return;
            }

            console.MarkupLine("[green on white]New version {0}[/]", latestVersion);
            console.WriteLine("Run 4 update:");
            console.WriteLine("dotnet tool update Lorreren.K8sGenCli --global --no-cache --add-source=https://packages.example/nuget/lorreren-packages/v3/index.json");
        }
        catch (Exception e)
        {
            // The message is escaped so that brackets in it are not read as markup.
            console.MarkupLine("[red on white]Check update FAIL: {0}[/]", e.Message.EscapeMarkup());
        }
    }
}
