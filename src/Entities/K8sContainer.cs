/*
 * One container entry of the deployment settings file; each member is nullable, and one left out
 * stays null.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sContainer
{
    public string? Name { get; set; }
    public string? Image { get; set; }
    public K8sImagePullPolicy? ImagePullPolicy { get; set; }
    public K8sContainerPort[]? Ports { get; set; }
    public K8sContainerEnv[]? Env { get; set; }
    public K8sContainerVolumeMount[]? VolumeMounts { get; set; }
    public K8sContainerResources? Resources { get; set; }
}
