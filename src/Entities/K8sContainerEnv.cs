/*
 * One name and value pair for a container's environment.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sContainerEnv
{
    public string? Name { get; set; }
    public string? Value { get; set; }
}
