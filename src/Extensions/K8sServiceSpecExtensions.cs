/*
 * Turns a service definition into a Kubernetes ServiceV1 spec by copying the given selector
 * labels, the service type as text and each port, with the protocol upper-cased.
 */
using Lorreren.K8sGenCli.Entities;
using KubeClient.Models;
using System.Collections.Generic;

namespace Lorreren.K8sGenCli.Extensions;

internal static class K8sServiceSpecExtensions
{
    public static ServiceSpecV1 ToServiceSpecV1(this K8sServiceSpec k8SServiceSpec, IDictionary<string, string> selector)
    {
        if (k8SServiceSpec is null)
        {
            // A missing spec yields null rather than an empty spec, so the mapped Service has no
            // Spec.
            return null;
        }

        var serviceSpec = new ServiceSpecV1
        {
            Type = k8SServiceSpec.Type.ToString(),
        };

        // A null or empty selector leaves the spec's selector as created.
        if (selector is not null && selector.Count > 0)
        {
            foreach (var item in selector)
            {
                serviceSpec.Selector.Add(item.Key, item.Value);
            }
        }

        foreach (var item in k8SServiceSpec.Ports)
        {
            // Protocol is upper-cased, so "tcp" becomes "TCP", and a null protocol stays null.
            serviceSpec.Ports.Add(new ServicePortV1
            {
                Name = item.Name,
                NodePort = item.NodePort,
                Port = item.Port,
                Protocol = item.Protocol?.ToUpper(),
                TargetPort = item.TargetPort,
            });
        }
        return serviceSpec;
    }

}
