/*
 * One Service port; TargetPort holds a number or a port name, and a null NodePort stays unset.
 */
using KubeClient.Models;

namespace Lorreren.K8sGenCli.Entities;

public class K8sServicePort
{
    public string? Name { get; set; }
    public int Port { get; set; }
    public int? NodePort { get; set; }
    public string? Protocol { get; set; }
    public Int32OrStringV1? TargetPort { get; set; }
}
