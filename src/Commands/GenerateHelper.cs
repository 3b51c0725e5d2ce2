using AutoMapper;
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Extensions;
using Lorreren.K8sGenCli.Tools;
using Spectre.Console;
using System.Text.Json;
using System.Xml.Linq;

namespace Lorreren.K8sGenCli.Commands;

/// <summary>
/// The work behind the commands: gen, gen-multi and gen-multi-ci generate through Generate, reset through Reset.
/// </summary>
internal static class GenerateHelper
{
    public const string ConfigFileName = "k8sgencli.json";
    public const string DockerfileName = "Dockerfile";
    public const string K8sDeploymentFileName = "k8s-deployment.yaml";
    public const string JenkinsfileName = "Jenkinsfile";
    public static readonly string[] FileNames = [DockerfileName, K8sDeploymentFileName, JenkinsfileName];

    /// <summary>
    /// Writes the files of one project into its OutFolder, keeping a file that exists unless isForce,
    /// then adds the project settings to the .csproj when dependentUpon is given.
    /// </summary>
    public static void Generate(IInputConfig input, string baseFolder, bool isForce, IMapper mapper, IDotnetDependentUponGenerate? dependentUpon)
    {
        var info = Open(input, baseFolder);
        var configPath = Path.Combine(input.ProjectFolderFull, input.ConfigFile ?? ConfigFileName);
        var config = File.Exists(configPath)
            ? JsonSerializer.Deserialize<K8sGenCliConfig>(File.ReadAllText(configPath), JsonHelper.JsonSerializerOptions)!
            : new K8sGenCliConfig();
        (config.Dockerfile.Image ??= new()).Image ??= info.PackageId.ToLower();

        var outFolder = Directory.CreateDirectory(Path.Combine(input.ProjectFolderFull, input.OutFolder)).FullName;
        var generators = new Dictionary<string, IStringGenerate>
        {
            [DockerfileName] = new DockerfileGenerate(input, info, config.Dockerfile),
            [K8sDeploymentFileName] = new K8sDeploymentGenerate(info, config.K8sDeployment, config.Dockerfile, mapper),
            [JenkinsfileName] = new JenkinsfileGenerate(input, baseFolder, config.Dockerfile),
        };
        foreach (var (fileName, generate) in generators)
        {
            var path = Path.Combine(outFolder, fileName);
            if (File.Exists(path) && !isForce)
            {
                AnsiConsole.WriteLine($"{path} exists, kept (-f overwrites it)");
                continue;
            }
            generate.Init();
            File.WriteAllText(path, generate.Generate());
            AnsiConsole.WriteLine($"{path} written");
        }

        dependentUpon?.Generate(info, isForce);
    }

    /// <summary>
    /// Generate for each project that the multi file lists; ProjectFolderName is relative to the file's folder.
    /// </summary>
    public static void GenerateMulti(string multiFile, bool isForce, IMapper mapper, IDotnetDependentUponGenerate? dependentUpon)
    {
        var path = Path.GetFullPath(multiFile);
        var inputs = JsonSerializer.Deserialize<List<InputConfig>>(File.ReadAllText(path), JsonHelper.JsonSerializerOptions)!;
        foreach (var input in inputs)
        {
            Generate(input, Path.GetDirectoryName(path)!, isForce, mapper, dependentUpon);
        }
    }

    /// <summary>
    /// Deletes the generated files from OutFolder and the project settings from the .csproj.
    /// </summary>
    public static void Reset(IInputConfig input, string baseFolder, IDotnetDependentUponGenerate dependentUpon)
    {
        var info = Open(input, baseFolder);
        foreach (var fileName in FileNames)
        {
            File.Delete(Path.Combine(input.ProjectFolderFull, input.OutFolder, fileName));
        }
        dependentUpon.Reset(info);
    }

    /// <summary>
    /// Fills the project's full folder, its one .csproj and that file's Sdk into input.
    /// </summary>
    private static DotnetProjectInfo Open(IInputConfig input, string baseFolder)
    {
        input.ProjectFolderFull = Path.GetFullPath(input.ProjectFolderName, baseFolder);
        var projectFiles = Directory.GetFiles(input.ProjectFolderFull, "*.csproj");
        if (projectFiles.Length != 1)
        {
            throw new FileNotFoundException($"Expected one .csproj in {input.ProjectFolderFull}, found {projectFiles.Length}.");
        }
        input.ProjectFile = projectFiles[0];
        var project = XDocument.Load(input.ProjectFile).Root!;
        input.ProjectType = project.Attribute("Sdk")?.Value ?? "";
        return new DotnetProjectInfo(new FileInfo(input.ProjectFile), project);
    }
}
