/*
 * A port the Dockerfile EXPOSEs; its Name also labels matching service ports.
 */
namespace Lorreren.K8sGenCli.Entities;

public class PortConfig
{
    public string? Name { get; set; }
    public int Port { get; set; }
}
