/*
 * Runs reset for the project in the current directory. It deletes the three generated files from
 * -o, whose "." default matches gen's, and has dependentUpon strip the project settings from the
 * .csproj.
 */
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Spectre.Console.Cli;

namespace Lorreren.K8sGenCli.Commands;

internal sealed class ResetCommand(IDotnetDependentUponGenerate dependentUpon) : Command<ResetCommand.Settings>
{
    public sealed class Settings : CommandSettings
    {
        [CommandOption("-o|--out <OUT>")]
        public string OutFolder { get; set; } = ".";
    }

    public override int Execute(CommandContext context, Settings settings, CancellationToken cancellationToken)
    {
        GenerateHelper.Reset(new InputConfig { OutFolder = settings.OutFolder }, Environment.CurrentDirectory, dependentUpon);
        return 0;
    }
}
