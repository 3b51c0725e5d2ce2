/*
 * A named volume, backed by a ConfigMap when ConfigMap is set.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sVolume
{
    public string? Name { get; set; }
    public K8sVolumeConfigMap? ConfigMap { get; set; }
}
