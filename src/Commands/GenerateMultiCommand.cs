/*
 * Runs gen-multi: FILE names a JSON list of projects, and GenerateHelper.GenerateMulti generates
 * each one with dependentUpon, so every listed .csproj is changed too. gen-multi-ci reuses this
 * Settings class.
 */
using AutoMapper;
using Lorreren.K8sGenCli.Contracts;
using Spectre.Console.Cli;

namespace Lorreren.K8sGenCli.Commands;

internal sealed class GenerateMultiCommand(IMapper mapper, IDotnetDependentUponGenerate dependentUpon) : Command<GenerateMultiCommand.Settings>
{
    public sealed class Settings : CommandSettings
    {
        [CommandArgument(0, "<FILE>")]
        public string File { get; set; } = "";

        [CommandOption("-f|--force")]
        public bool IsForce { get; set; }
    }

    public override int Execute(CommandContext context, Settings settings, CancellationToken cancellationToken)
    {
        GenerateHelper.GenerateMulti(settings.File, settings.IsForce, mapper, dependentUpon);
        return 0;
    }
}
