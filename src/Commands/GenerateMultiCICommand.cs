using AutoMapper;
using Spectre.Console.Cli;

namespace Lorreren.K8sGenCli.Commands;

/// <summary>
/// gen-multi for a CI pipeline: the generated files only, no .csproj is changed.
/// </summary>
internal sealed class GenerateMultiCICommand(IMapper mapper) : Command<GenerateMultiCommand.Settings>
{
    public override int Execute(CommandContext context, GenerateMultiCommand.Settings settings, CancellationToken cancellationToken)
    {
        GenerateHelper.GenerateMulti(settings.File, settings.IsForce, mapper, null);
        return 0;
    }
}
