using Lorreren.K8sGenCli.Contracts;

namespace Lorreren.K8sGenCli.Entities;

/// <summary>
/// One project to generate for: from the gen options, or an entry of the gen-multi file.
/// </summary>
public class InputConfig : IInputConfig
{
    public string? ConfigFile { get; set; }
    public string OutFolder { get; set; } = ".";
    public string ProjectFolderFull { get; set; } = "";
    public string ProjectFolderName { get; set; } = ".";
    public string ProjectFile { get; set; } = "";
    public string ProjectType { get; set; } = "";
}
