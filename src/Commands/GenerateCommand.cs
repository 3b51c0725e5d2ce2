/*
 * Runs gen for the project in the current directory. It copies -c and -o into an InputConfig and
 * passes them, with -f, to GenerateHelper.Generate. dependentUpon goes along too, so the .csproj
 * is changed as well. ProjectFolderName stays ".", so the working directory must hold exactly one
 * .csproj. Errors arrive as exceptions; otherwise the result is 0.
 */
using AutoMapper;
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Spectre.Console.Cli;

namespace Lorreren.K8sGenCli.Commands;

internal sealed class GenerateCommand(IMapper mapper, IDotnetDependentUponGenerate dependentUpon) : Command<GenerateCommand.Settings>
{
    public sealed class Settings : CommandSettings
    {
        [CommandOption("-f|--force")]
        public bool IsForce { get; set; }

        [CommandOption("-c|--config <CONFIG>")]
        public string? ConfigFile { get; set; }

        [CommandOption("-o|--out <OUT>")]
        public string OutFolder { get; set; } = ".";
    }

    public override int Execute(CommandContext context, Settings settings, CancellationToken cancellationToken)
    {
        var input = new InputConfig { ConfigFile = settings.ConfigFile, OutFolder = settings.OutFolder };
        GenerateHelper.Generate(input, Environment.CurrentDirectory, settings.IsForce, mapper, dependentUpon);
        return 0;
    }
}
