// Stand-in for the KubeClient package (namespace KubeClient.Models), which the registry here does not serve.
// It holds only the Kubernetes model types and members that src/ uses or that AutoMapper maps by name,
// written from those callers. Each property carries its Kubernetes YAML name.
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;

namespace KubeClient.Models;

public class ServiceV1
{
    [YamlMember(Alias = "apiVersion")] public string? ApiVersion { get; set; }
    [YamlMember(Alias = "kind")] public string? Kind { get; set; }
    [YamlMember(Alias = "metadata")] public ObjectMetaV1? Metadata { get; set; }
    [YamlMember(Alias = "spec")] public ServiceSpecV1? Spec { get; set; }
}

public class DeploymentV1
{
    [YamlMember(Alias = "apiVersion")] public string? ApiVersion { get; set; }
    [YamlMember(Alias = "kind")] public string? Kind { get; set; }
    [YamlMember(Alias = "metadata")] public ObjectMetaV1? Metadata { get; set; }
    [YamlMember(Alias = "spec")] public DeploymentSpecV1? Spec { get; set; }
}

public class ObjectMetaV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "labels")] public Dictionary<string, string> Labels { get; set; } = new();
    [YamlMember(Alias = "annotations")] public Dictionary<string, string> Annotations { get; set; } = new();
}

public class ServiceSpecV1
{
    [YamlMember(Alias = "type")] public string? Type { get; set; }
    [YamlMember(Alias = "selector")] public Dictionary<string, string> Selector { get; set; } = new();
    [YamlMember(Alias = "ports")] public List<ServicePortV1> Ports { get; set; } = new();
}

public class ServicePortV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "protocol")] public string? Protocol { get; set; }
    [YamlMember(Alias = "port")] public int Port { get; set; }
    [YamlMember(Alias = "targetPort")] public Int32OrStringV1? TargetPort { get; set; }
    [YamlMember(Alias = "nodePort")] public int? NodePort { get; set; }
}

public class DeploymentSpecV1
{
    [YamlMember(Alias = "replicas")] public int? Replicas { get; set; }
    [YamlMember(Alias = "strategy")] public DeploymentStrategyV1? Strategy { get; set; }
    [YamlMember(Alias = "selector")] public LabelSelectorV1? Selector { get; set; }
    [YamlMember(Alias = "template")] public PodTemplateSpecV1? Template { get; set; }
}

public class DeploymentStrategyV1
{
    [YamlMember(Alias = "type")] public string? Type { get; set; }
}

public class LabelSelectorV1
{
    [YamlMember(Alias = "matchLabels")] public Dictionary<string, string> MatchLabels { get; set; } = new();
    [YamlMember(Alias = "matchExpressions")] public List<LabelSelectorRequirementV1> MatchExpressions { get; set; } = new();
}

public class LabelSelectorRequirementV1
{
    [YamlMember(Alias = "key")] public string? Key { get; set; }
    [YamlMember(Alias = "operator")] public string? Operator { get; set; }
    [YamlMember(Alias = "values")] public List<string> Values { get; set; } = new();
}

public class PodTemplateSpecV1
{
    [YamlMember(Alias = "metadata")] public ObjectMetaV1? Metadata { get; set; }
    [YamlMember(Alias = "spec")] public PodSpecV1? Spec { get; set; }
}

public class PodSpecV1
{
    [YamlMember(Alias = "affinity")] public AffinityV1? Affinity { get; set; }
    [YamlMember(Alias = "nodeSelector")] public Dictionary<string, string> NodeSelector { get; set; } = new();
    [YamlMember(Alias = "containers")] public List<ContainerV1> Containers { get; set; } = new();
    [YamlMember(Alias = "volumes")] public List<VolumeV1> Volumes { get; set; } = new();
}

public class AffinityV1
{
    [YamlMember(Alias = "podAntiAffinity")] public PodAntiAffinityV1? PodAntiAffinity { get; set; }
}

public class PodAntiAffinityV1
{
    [YamlMember(Alias = "preferredDuringSchedulingIgnoredDuringExecution")]
    public List<WeightedPodAffinityTermV1> PreferredDuringSchedulingIgnoredDuringExecution { get; set; } = new();
}

public class WeightedPodAffinityTermV1
{
    [YamlMember(Alias = "weight")] public int Weight { get; set; }
    [YamlMember(Alias = "podAffinityTerm")] public PodAffinityTermV1? PodAffinityTerm { get; set; }
}

public class PodAffinityTermV1
{
    [YamlMember(Alias = "labelSelector")] public LabelSelectorV1? LabelSelector { get; set; }
    [YamlMember(Alias = "topologyKey")] public string? TopologyKey { get; set; }
}

public class VolumeV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "configMap")] public ConfigMapVolumeSourceV1? ConfigMap { get; set; }
}

public class ConfigMapVolumeSourceV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
}

public class ContainerV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "image")] public string? Image { get; set; }
    [YamlMember(Alias = "imagePullPolicy")] public string? ImagePullPolicy { get; set; }
    [YamlMember(Alias = "ports")] public List<ContainerPortV1> Ports { get; set; } = new();
    [YamlMember(Alias = "env")] public List<EnvVarV1> Env { get; set; } = new();
    [YamlMember(Alias = "volumeMounts")] public List<VolumeMountV1> VolumeMounts { get; set; } = new();
    [YamlMember(Alias = "resources")] public ResourceRequirementsV1? Resources { get; set; }
}

public class ContainerPortV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "containerPort")] public int ContainerPort { get; set; }
}

public class EnvVarV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "value")] public string? Value { get; set; }
}

public class VolumeMountV1
{
    [YamlMember(Alias = "name")] public string? Name { get; set; }
    [YamlMember(Alias = "mountPath")] public string? MountPath { get; set; }
    [YamlMember(Alias = "subPath")] public string? SubPath { get; set; }
}

public class ResourceRequirementsV1
{
    [YamlMember(Alias = "limits")] public Dictionary<string, string> Limits { get; set; } = new();
    [YamlMember(Alias = "requests")] public Dictionary<string, string> Requests { get; set; } = new();
}

/// <summary>
/// A port given as a number or as a name; YAML gets it as one plain scalar.
/// </summary>
public class Int32OrStringV1 : IYamlConvertible
{
    public Int32OrStringV1(string value) => Value = value;

    public string Value { get; private set; }

    public static implicit operator Int32OrStringV1(int value) => new(value.ToString());

    public static implicit operator Int32OrStringV1(string value) => new(value);

    public static bool operator ==(int left, Int32OrStringV1? right) => right?.Value == left.ToString();

    public static bool operator !=(int left, Int32OrStringV1? right) => !(left == right);

    public override bool Equals(object? obj) => obj is Int32OrStringV1 other && other.Value == Value;

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => Value;

    void IYamlConvertible.Read(IParser parser, Type expectedType, ObjectDeserializer nestedObjectDeserializer)
        => Value = parser.Consume<Scalar>().Value;

    void IYamlConvertible.Write(IEmitter emitter, ObjectSerializer nestedObjectSerializer)
        => emitter.Emit(new Scalar(null, null, Value, ScalarStyle.Plain, true, false));
}
