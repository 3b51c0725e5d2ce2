/*
 * A named port that one container listens on.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sContainerPort
{
    public string? Name { get; set; }
    public int ContainerPort { get; set; }
}
