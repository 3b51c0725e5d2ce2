/*
 * Maps the CLI's deployment configuration onto Kubernetes Service and Deployment objects and their
 * nested parts. Both top-level maps name objects from GetName and give pods a matching app and
 * tier label pair, so the Service selector finds the Deployment's pods. Volumes and containers are
 * mapped by calling the context mapper from an AfterMap, so the maps for those nested types must
 * stay registered in this profile.
 */
using AutoMapper;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Extensions;
using KubeClient.Models;
using System.Collections.Generic;
using System.Linq;

namespace Lorreren.K8sGenCli.Infrastructure.Configs;

internal class MappingProfileConfiguration : Profile
{
    public MappingProfileConfiguration()
    {
        // Kind and ApiVersion are fixed values. Spec comes from ToServiceSpecV1, which gives null
        // when ServiceSpec is not set.
        CreateMap<K8sDeploymentConfig, ServiceV1>()
            .ForMember(s => s.Kind, s => s.MapFrom(f => "Service"))
            .ForMember(s => s.ApiVersion, s => s.MapFrom(f => "v1"))
            .ForMember(s => s.Metadata, s
                    => s.MapFrom(f => new ObjectMetaV1
                    {
                        Name = f.GetName(),
                        Labels = { { "app", f.GetName() } }
                    })
            )
            .ForMember(
                t => t.Spec,
                s => s.MapFrom(f => f.ServiceSpec
                    .ToServiceSpecV1(new Dictionary<string, string> { { "app", f.GetName() }, { "tier", f.GetName() } }))
            );
        // Only ApiVersion and Kind come from member maps. The AfterMap then builds Metadata and
        // Spec from scratch, overwriting anything mapped to them by name.
        CreateMap<K8sDeploymentConfig, DeploymentV1>()
            .ForMember(f => f.ApiVersion, s => s.MapFrom(f => "apps/v1"))
            .ForMember(f => f.Kind, s => s.MapFrom(f => "Deployment"))
            .AfterMap((s, t, c) =>
            {
                var name = s.GetName();

                t.Metadata = new ObjectMetaV1
                {
                    Name = name,
                    Labels = { { "app", name } }
                };
                // The selector's match labels and the pod template labels are the same app and
                // tier pair, which a Deployment needs to own its pods, so change both together.
                t.Spec = new DeploymentSpecV1
                {
                    Replicas = s.Replicas,
                    Strategy = s.DeploymentStrategy?.ToDeploymentStrategyV1(),
                    Selector = new LabelSelectorV1
                    {
                        MatchLabels = {
                            { "app", name },
                            { "tier", name },
                        }
                    },
                    Template = new PodTemplateSpecV1
                    {
                        Metadata = new ObjectMetaV1
                        {
                            Labels = {
                                        { "app", name },
                                        { "tier", name },
                                    }
                        },
                        Spec = new PodSpecV1
                        {
                            Affinity = s.Affinity,
                        }
                    }
                };
                // Each volume goes through the K8sVolume to VolumeV1 map registered below.
                if (s.Volumes is not null && s.Volumes.Any())
                {
                    foreach (var item in s.Volumes)
                    {
                        t.Spec.Template.Spec.Volumes.Add(c.Mapper.Map<VolumeV1>(item));
                    }
                }
                // Annotations are placed on the pod template, not on the Deployment's own
                // metadata.
                if (s.Annotations is not null && s.Annotations.Any())
                {
                    foreach (var annotation in s.Annotations)
                    {
                        t.Spec.Template.Metadata.Annotations.Add(annotation.Key, annotation.Value);
                    }
                }
                if (s.Containers is not null && s.Containers.Length > 0)
                {
                    // The whole container array is mapped in one call through the K8sContainer
                    // map, keeping the source order.
                    t.Spec.Template.Spec.Containers.AddRange(c.Mapper.Map<ContainerV1[]>(s.Containers));
                }
                // Node selector entries are copied as they are, and a null or empty source adds
                // nothing.
                if (s.NodeSelector is not null && s.NodeSelector.Count > 0)
                {
                    foreach (var item in s.NodeSelector)
                    {
                        t.Spec.Template.Spec.NodeSelector.Add(item.Key, item.Value);
                    }
                }
            });
        CreateMap<K8sVolume, VolumeV1>();
        CreateMap<K8sVolumeConfigMap, ConfigMapVolumeSourceV1>();
        CreateMap<K8sContainer, ContainerV1>()
            .ForMember(t => t.ImagePullPolicy, s =>
            {
                // Without a value the member is skipped and keeps its default; with a value, its
                // string form is written.
                s.Condition(f => f.ImagePullPolicy.HasValue);
                s.MapFrom(f => f.ImagePullPolicy.ToString());
            })
            .AfterMap((s, t, c) => { })
            ;
        CreateMap<K8sContainerVolumeMount, VolumeMountV1>();
        CreateMap<K8sContainerPort, ContainerPortV1>();
        CreateMap<K8sContainerEnv, EnvVarV1>();
        // Both PortConfig maps rename Port to ContainerPort, and other members match by name.
        CreateMap<PortConfig, K8sContainerPort>()
            .ForMember(t => t.ContainerPort, s => s.MapFrom(f => f.Port));
        CreateMap<PortConfig, ContainerPortV1>()
            .ForMember(t => t.ContainerPort, s => s.MapFrom(f => f.Port));
        // AutoMapper skips Limits and Requests because the source holds Memory and CPU properties
        // while the target holds keyed entries, so the AfterMap fills them. For example, Limits
        // with Memory "512Mi" and no CPU yields only memory = 512Mi.
        CreateMap<K8sContainerResources, ResourceRequirementsV1>()
            .ForMember(t => t.Limits, s => s.Ignore())
            .ForMember(t => t.Requests, s => s.Ignore())
            .AfterMap((s, t) =>
            {
                if (s.Limits is not null)
                {
                    var limits = s.Limits;
                    if (limits.Memory != null)
                    {
                        t.Limits.Add("memory", limits.Memory);
                    }

                    if (limits.CPU != null)
                    {
                        t.Limits.Add("cpu", limits.CPU);
                    }
                }

                // Requests follow the same rule: memory and cpu are each added only when set, and
                // a null Requests adds nothing.
                if (s.Requests is not null)
                {
                    var requests = s.Requests;
                    if (requests.Memory != null)
                    {
                        t.Requests.Add("memory", requests.Memory);
                    }

                    if (requests.CPU != null)
                    {
                        t.Requests.Add("cpu", requests.CPU);
                    }
                }
            });
    }
}
