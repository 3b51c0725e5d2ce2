namespace Lorreren.K8sGenCli.Entities;


/// <summary>
/// Ingress service spec type.
/// </summary>
public enum K8sServiceSpecType
{
    ClusterIP,
    NodePort,
    ExternalName,
    LoadBalancer
}
