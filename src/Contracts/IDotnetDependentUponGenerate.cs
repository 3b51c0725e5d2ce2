/*
 * Contract for generating or resetting output tied to one .NET project's information.
 */
using Lorreren.K8sGenCli.Entities;

namespace Lorreren.K8sGenCli.Contracts
{
    internal interface IDotnetDependentUponGenerate
    {
        void Generate(DotnetProjectInfo dotnetProjectInfo, bool isForce = false);
        void Reset(DotnetProjectInfo dotnetProjectInfo);
    }
}
