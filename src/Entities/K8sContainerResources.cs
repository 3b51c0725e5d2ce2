/*
 * Limits and requests for a container, each with optional memory and CPU amounts as text.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sContainerResources
{
    public K8sContainerResource? Limits { get; set; }
    public K8sContainerResource? Requests { get; set; }
}

public class K8sContainerResource
{
    public string? Memory { get; set; }
    public string? CPU { get; set; }
}
