namespace Lorreren.K8sGenCli.Entities;

/// <summary>
/// The settings file, k8sgencli.json unless -c names another.
/// </summary>
public class K8sGenCliConfig
{
    public DockerfileConfig Dockerfile { get; set; } = new();
    public K8sDeploymentConfig K8sDeployment { get; set; } = new();
}
