/*
 * Turns the strategy enum into the model's text Type, using the enum member's name as written.
 */
using Lorreren.K8sGenCli.Entities;
using KubeClient.Models;

namespace Lorreren.K8sGenCli.Extensions;

internal static class K8sDeploymentStrategyExtensions
{
    public static DeploymentStrategyV1 ToDeploymentStrategyV1(this K8sDeploymentStrategy strategy)
        => new() { Type = strategy.Type.ToString() };
}
