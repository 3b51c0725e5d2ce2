/*
 * Service type and ports; Ports starts empty rather than null.
 */
namespace Lorreren.K8sGenCli.Entities;

public class K8sServiceSpec
{
    public K8sServiceSpecType Type { get; set; }
    public List<K8sServicePort> Ports { get; set; } = new();
}
