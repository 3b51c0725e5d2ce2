/*
 * Where a named volume appears in a container, optionally at one subpath.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sContainerVolumeMount
{
    public string? Name { get; set; }
    public string? MountPath { get; set; }
    public string? SubPath { get; set; }
}
