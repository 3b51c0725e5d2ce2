/*
 * The K8sDeployment section of the settings file. Every member is optional, and Affinity uses the
 * KubeClient model type directly instead of a class of its own.
 */
using KubeClient.Models;

namespace Lorreren.K8sGenCli.Entities;

public class K8sDeploymentConfig
{
    public string? Name { get; set; }
    public int? Replicas { get; set; }
    public K8sServiceSpec? ServiceSpec { get; set; }
    public K8sDeploymentStrategy? DeploymentStrategy { get; set; }
    public K8sContainer[]? Containers { get; set; }
    public List<K8sVolume>? Volumes { get; set; }
    public Dictionary<string, string>? Annotations { get; set; }
    public Dictionary<string, string>? NodeSelector { get; set; }
    public AffinityV1? Affinity { get; set; }

    public string GetName() => Name!;
}
