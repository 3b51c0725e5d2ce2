using Lorreren.K8sGenCli.Commands;
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Extensions;

namespace Lorreren.K8sGenCli.Tools;

/// <summary>
/// Fills Templates/Jenkinsfile: builds and pushes the image, then applies the manifest with its
/// {{registry_host}} and {{tag}} replaced. Paths are relative to baseFolder, where the pipeline runs.
/// </summary>
public class JenkinsfileGenerate(IInputConfig input, string baseFolder, DockerfileConfig dockerfileConfig) : IStringGenerate
{
    private string template = "";

    public void Init()
    {
        template = ManifestResourceStreamHelper.GetString(typeof(Program), $"{typeof(Program).Namespace}.Templates.Jenkinsfile");
    }

    public string Generate()
    {
        string Relative(string path) => Path.GetRelativePath(baseFolder, path).Replace('\\', '/');

        var outFolder = Path.Combine(input.ProjectFolderFull, input.OutFolder);
        return template
            .Replace("%IMAGE_NAME%", dockerfileConfig.GetName())
            .Replace("%DOCKERFILE%", Relative(Path.Combine(outFolder, GenerateHelper.DockerfileName)))
            .Replace("%CONTEXT%", Relative(input.ProjectFolderFull))
            .Replace("%MANIFEST%", Relative(Path.Combine(outFolder, GenerateHelper.K8sDeploymentFileName)));
    }
}
