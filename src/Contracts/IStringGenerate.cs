/*
 * Contract for a component that can be initialised and produces a string.
 */
namespace Lorreren.K8sGenCli.Contracts
{
    internal interface IStringGenerate
    {
        string Generate();

        void Init();
    }
}
