namespace Lorreren.K8sGenCli.Entities;

/// <summary>
/// An enumeration stating the deployment strategy for the kubernetes manifest.
/// </summary>
public enum K8sDeploymentStrategyType
{
    /// <summary>
    /// Recreate deployment strategy, destroying previously running containers during upgrade.
    /// </summary>
    Recreate,

    /// <summary>
    /// Rolling upgrade deployment strategy, allowing zero downtime deployment.
    /// </summary>
    RollingUpdate,

    /// <summary>
    /// Custom deployment strategy.
    /// </summary>
    Custom
}
