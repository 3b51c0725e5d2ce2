namespace Lorreren.K8sGenCli.Entities;

public class DockerfileConfig
{
    public DockerfileImageConfig Image { get; set; } = new();
    public List<PortConfig>? ExposePorts { get; set; }

    /// <summary>
    /// The image name, as pushed to the registry.
    /// </summary>
    public string GetName() => Image.Image!;
}

public class DockerfileImageConfig
{
    public string? Image { get; set; }
}
