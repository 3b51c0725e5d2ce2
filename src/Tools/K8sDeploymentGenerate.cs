/*
 * Builds Kubernetes YAML for a .NET project from a deployment config, filling gaps from an
 * optional Dockerfile config and the project's package id. The constructor settles the resource
 * name. Init then writes defaults into the shared config object: port protocols and names, a
 * container with a templated image, a rolling-update strategy, container ports and a pod
 * anti-affinity rule. Generate maps that config through AutoMapper into a Service and a Deployment
 * and serializes both, so it only sees these defaults if Init ran first.
 */
using AutoMapper;
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using KubeClient.Models;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace Lorreren.K8sGenCli.Tools;

public class K8sDeploymentGenerate : IStringGenerate
{
    /// <summary>
    /// Shared by all instances; it leaves default values and empty collections out, so unset model
    /// fields do not appear in the YAML.
    /// </summary>
    private static readonly ISerializer serializer = 
        new SerializerBuilder().WithQuotingNecessaryStrings(false)
                               .ConfigureDefaultValuesHandling(DefaultValuesHandling.OmitDefaults | DefaultValuesHandling.OmitEmptyCollections)
                               .Build();
    
    private readonly IMapper mapper;
    private readonly K8sDeploymentConfig k8SConfig;
    private readonly DockerfileConfig? dockerfileConfig;
    
    
    public K8sDeploymentGenerate(DotnetProjectInfo dotnetProjectInfo,
                                 K8sDeploymentConfig k8SConfig, 
                                 DockerfileConfig? dockerfileConfig,
                                 IMapper mapper)
    {
        this.mapper = mapper;
        this.k8SConfig = k8SConfig;
        this.dockerfileConfig = dockerfileConfig;
        // An existing Name wins; otherwise the Dockerfile image name is used, else the lowercased
        // package id, with dots replaced by hyphens in both cases, e.g. "My.App" becomes "my-app".
        // The image name is not lowercased.
        this.k8SConfig.Name ??= dockerfileConfig?.Image?.Image?.Replace('.', '-')??dotnetProjectInfo.PackageId.ToLower().Replace('.', '-');
    }
    public string Generate()
    {
        var documents = new List<string>();
        // A Service is emitted only when at least one port is configured; otherwise the output
        // holds just the Deployment.
        if (k8SConfig.ServiceSpec is { Ports.Count: > 0 })
        {
            var svcModel = mapper.Map<ServiceV1>(k8SConfig);
            using var writer = new StringWriter();
            serializer.Serialize(writer, svcModel);
            documents.Add(writer.ToString());
        }
       
        var deploymentModel = mapper.Map<DeploymentV1>(k8SConfig); 
        using var deploymentWriter = new StringWriter();
        serializer.Serialize(deploymentWriter, deploymentModel);
        documents.Add(deploymentWriter.ToString());
        
        // The Service comes first, and a "---" line separates the documents into one
        // multi-document YAML stream.
        return string.Join($"{Environment.NewLine}---{Environment.NewLine}", documents);
    }
    public void Init()
    {
        // Used both as the default container name and as the app label value in the anti-affinity
        // rule below.
        var name = k8SConfig.GetName();
        if (k8SConfig.ServiceSpec is { Ports.Count: > 0 })
        {
            foreach (var sp in k8SConfig.ServiceSpec.Ports)
            {
                // A port with no name takes the name of the Dockerfile exposed port whose Port
                // equals its TargetPort, and stays null if none matches.
                sp.Protocol??="TCP";
                if (sp.Name is null)
                {
                    sp.Name ??= dockerfileConfig?.ExposePorts?.FirstOrDefault(ep => 
                        ep.Port == sp.TargetPort)?.Name;
                }
            }
        }
        
        if (k8SConfig.Containers == null || k8SConfig.Containers.Length == 0)
        {
            // This guarantees at least one container, so the length check below always passes.
            k8SConfig.Containers = [ new K8sContainer() ];
        }
        if (k8SConfig.Containers.Length != 0)
        {
            // Only the first container without an image gets defaults; the {{registry_host}} and
            // {{tag}} placeholders are written literally.
            var container = k8SConfig.Containers.FirstOrDefault(m => m.Image == null);
            if (container != null)
            {
                container.Name ??= name;
                container.Image ??= "{{registry_host}}/" + dockerfileConfig.GetName() + ":{{tag}}";
            }
        }
        
        k8SConfig.DeploymentStrategy ??= new K8sDeploymentStrategy()
        {
            Type = K8sDeploymentStrategyType.RollingUpdate 
        };
        
        if (dockerfileConfig?.ExposePorts != null && dockerfileConfig.ExposePorts.Count > 0)
        {
            // The target container is the one named like the Dockerfile image, else the first
            // unnamed one, else the first. Exposed ports are appended to any existing ports
            // without removing duplicates.
            var container = Array.Find(k8SConfig.Containers,m => dockerfileConfig.Image?.Image?.Equals(m.Name) == true);
            container ??=   Array.Find(k8SConfig.Containers,m =>    m.Name == null ) ?? k8SConfig.Containers.FirstOrDefault();
            
            if (container != null)
            {
                if (container.Ports == null)
                    container.Ports = mapper.Map<K8sContainerPort[]>(dockerfileConfig.ExposePorts);
                else
                    container.Ports = container.Ports.Concat(mapper.Map<K8sContainerPort[]>(dockerfileConfig.ExposePorts)).ToArray();
            }
        }
        // By default the scheduler is asked, with weight 100, to place pods labelled app=name on
        // different nodes.
        k8SConfig.Affinity ??= new AffinityV1
        {
            PodAntiAffinity = new PodAntiAffinityV1
            {
                PreferredDuringSchedulingIgnoredDuringExecution =
                {
                    new WeightedPodAffinityTermV1
                    {
                        Weight = 100,
                        PodAffinityTerm = new PodAffinityTermV1
                        {
                            LabelSelector = new LabelSelectorV1
                            {
                                MatchExpressions =
                                {
                                    new LabelSelectorRequirementV1
                                    {
                                        Key = "app",
                                        Operator = "In",
                                        Values = {name}
                                    }
                                }
                            },
                            TopologyKey = "kubernetes.io/hostname"
                        }
                    }
                },
            }
        };

    }
}
