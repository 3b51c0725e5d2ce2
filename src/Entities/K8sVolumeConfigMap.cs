/*
 * Names the ConfigMap that a volume is filled from.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sVolumeConfigMap
{
    public string? Name { get; set; }
}
