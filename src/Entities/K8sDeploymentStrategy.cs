/*
 * Holds only the strategy type, which ToDeploymentStrategyV1 turns into text.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sDeploymentStrategy
{
    public K8sDeploymentStrategyType Type { get; set; }
}
