using System.Xml.Linq;

namespace Lorreren.K8sGenCli.Entities;

/// <summary>
/// What the generators need of a .csproj. PackageId falls back to AssemblyName, that to the file name.
/// </summary>
public class DotnetProjectInfo
{
    public DotnetProjectInfo(FileInfo projectFile, XElement project)
    {
        string? Property(string name) => project.Elements("PropertyGroup").Elements(name).FirstOrDefault()?.Value;

        ProjectFile = projectFile;
        TargetFramework = Property("TargetFramework");
        AssemblyName = Property("AssemblyName") ?? Path.GetFileNameWithoutExtension(projectFile.Name);
        PackageId = Property("PackageId") ?? AssemblyName;
    }

    public FileInfo ProjectFile { get; }
    public string PackageId { get; }
    public string AssemblyName { get; }
    public string? TargetFramework { get; }
}
