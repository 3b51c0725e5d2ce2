using AutoMapper;
using Lorreren.K8sGenCli.Contracts;
using Spectre.Console.Cli;
using System.ComponentModel;

namespace Lorreren.K8sGenCli.Commands;

internal sealed class GenerateMultiCommand(IMapper mapper, IDotnetDependentUponGenerate dependentUpon) : Command<GenerateMultiCommand.Settings>
{
    public sealed class Settings : CommandSettings
    {
        [CommandArgument(0, "<FILE>")]
        [Description("JSON array of projects: ProjectFolderName, and optional ConfigFile and OutFolder")]
        public string File { get; set; } = "";

        [CommandOption("-f|--force")]
        [Description("Overwrite files and project settings that exist")]
        public bool IsForce { get; set; }
    }

    public override int Execute(CommandContext context, Settings settings, CancellationToken cancellationToken)
    {
        GenerateHelper.GenerateMulti(settings.File, settings.IsForce, mapper, dependentUpon);
        return 0;
    }
}
