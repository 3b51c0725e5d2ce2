using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Extensions;
using System.Text.RegularExpressions;

namespace Lorreren.K8sGenCli.Tools;

/// <summary>
/// Fills Templates/Dockerfile: the sdk image publishes the project, the aspnet image (web projects) or the
/// runtime image runs it; both at the version of the TargetFramework.
/// </summary>
public class DockerfileGenerate(IInputConfig input, DotnetProjectInfo dotnetProjectInfo, DockerfileConfig dockerfileConfig) : IStringGenerate
{
    private string template = "";

    public void Init()
    {
        template = ManifestResourceStreamHelper.GetString(typeof(Program), $"{typeof(Program).Namespace}.Templates.Dockerfile");
    }

    public string Generate()
    {
        var expose = dockerfileConfig.ExposePorts?.Select(p => $"EXPOSE {p.Port}") ?? [];
        return template
            .Replace("%VERSION%", Regex.Match(dotnetProjectInfo.TargetFramework ?? "", @"\d+\.\d+").Value)
            .Replace("%RUNTIME%", input.ProjectType == "Microsoft.NET.Sdk.Web" ? "aspnet" : "runtime")
            .Replace("%PROJECT_FILE%", dotnetProjectInfo.ProjectFile.Name)
            .Replace("%EXPOSE%", string.Join(Environment.NewLine, expose))
            .Replace("%ASSEMBLY%", dotnetProjectInfo.AssemblyName);
    }
}
