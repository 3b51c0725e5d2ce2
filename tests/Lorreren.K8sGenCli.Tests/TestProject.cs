using Spectre.Console;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorreren.K8sGenCli.Tests;

/// <summary>
/// A small .NET project in a new temporary folder, for running the tool in.
/// </summary>
internal static class TestProject
{
    public static string Create(string folder, string sdk = "Microsoft.NET.Sdk.Web", string? settings = null)
    {
        Directory.CreateDirectory(folder);
        var name = Path.GetFileName(folder);
        File.WriteAllText(Path.Combine(folder, name + ".csproj"),
            $"<Project Sdk=\"{sdk}\"><PropertyGroup><TargetFramework>net8.0</TargetFramework></PropertyGroup></Project>");
        if (settings is not null)
        {
            File.WriteAllText(Path.Combine(folder, "k8sgencli.json"), settings);
        }
        return Path.Combine(folder, name + ".csproj");
    }

    public static string NewFolder() => Directory.CreateTempSubdirectory("k8sgencli").FullName;

    /// <summary>
    /// Runs the tool as a user would in folder: Program.Main with these arguments.
    /// </summary>
    public static int Run(string folder, params string[] args)
    {
        Environment.SetEnvironmentVariable("K8SGENCLI_FEED", "http://127.0.0.1:9");
        Environment.CurrentDirectory = folder;
        return Program.Main(args);
    }

    /// <summary>
    /// Sends what the tool prints from now on to the returned writer, in lines that do not wrap.
    /// </summary>
    public static StringWriter CaptureConsole()
    {
        var writer = new StringWriter();
        AnsiConsole.Console = AnsiConsole.Create(new AnsiConsoleSettings { Out = new AnsiConsoleOutput(writer) });
        AnsiConsole.Console.Profile.Width = 1000;
        return writer;
    }
}
