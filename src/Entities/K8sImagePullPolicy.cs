/*
 * Kubernetes image pull policy choices. IfNotPresent is the enum's default value, zero.
 */
namespace Lorreren.K8sGenCli.Entities
{
    public enum K8sImagePullPolicy
    {
        IfNotPresent,

        Always,

        Never
    }
}
