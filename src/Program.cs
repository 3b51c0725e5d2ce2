/*
 * Runs a Spectre.Console.Cli command app whose commands and services are resolved from a Microsoft
 * dependency-injection container. Main skips the update check when any argument is exactly
 * gen-multi-ci. It then wraps the service collection in a custom registrar, registers four
 * commands, installs an exception handler and runs with the given arguments. The registrar adds
 * every registration as a singleton, and its Build turns the collection into a provider that the
 * resolver queries.
 */
using Lorreren.K8sGenCli.Commands;
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Extensions;
using Lorreren.K8sGenCli.Infrastructure.Configs;
using Lorreren.K8sGenCli.Tools;
using Microsoft.Extensions.DependencyInjection;
using Spectre.Console;
using Spectre.Console.Cli;

namespace Lorreren.K8sGenCli;

public class Program
{
    /// <summary>
    /// AutoMapper scans the assembly that holds MappingProfileConfiguration for mapping profiles.
    /// </summary>
    public static IServiceCollection GetServices()
    {
        var services = new ServiceCollection().AddSingleton<IDotnetDependentUponGenerate, DotnetDependentUponGenerate>();
        services.AddAutoMapper(typeof(MappingProfileConfiguration));
        return services;
    }

    public static int Main(string[] args)
    {
        // A null argument array also triggers the check. The gen-multi-ci name counts in any
        // position, not only as the first argument.
        if (args is null || !args.Any(x => x == "gen-multi-ci"))
        {
            PackageHelper.CheckUpdate();
        }

        var registrar = new CustomTypeRegistrar(GetServices());

        var app = new CommandApp(registrar);

        app.Configure(config =>
        {
            config.AddCommand<GenerateCommand>("gen")
                .WithDescription("Generate CICD project. (Dockerfile, K8s deployment, Jenkinsfile & Project configuration)")
                .WithExample(["gen", "--help"])
                .WithExample(["gen", "-f"]);
            config.AddCommand<GenerateMultiCommand>("gen-multi")
                .WithDescription("Generate CICD multi project")
                .WithExample(["gen-multi", "--help"])
                .WithExample(["gen-multi", "k8s-multi.json", "-f"]);
            config.AddCommand<GenerateMultiCICommand>("gen-multi-ci")
                .WithDescription("Generate CICD multi project in CI pipeline")
                .WithExample(["gen-multi-ci", "--help"])
                .WithExample(["gen-multi-ci", "k8s-multi.json", "-f"]);
            config.AddCommand<ResetCommand>("reset")
                .WithDescription("Reset generate. (Remove file & configuration)")
                .WithExample(["reset"]);
        });
        // This second Configure call adds the handler to the same configuration that holds the
        // command registrations above.
        app.Configure(config =>
        {
            config.SetExceptionHandler((ex, resolver) =>
            {
                AnsiConsole.MarkupLine("[red]{0}[/]", ex.Message.EscapeMarkup());
                // Any unhandled exception prints only its message, escaped so brackets are not
                // read as markup, and the process exits with -99.
                return -99;
            });
        });

        return app.Run(args);
    }

    #region Resolve TypeRegistrar
    internal sealed class CustomTypeRegistrar(IServiceCollection services) : ITypeRegistrar
    {
        private readonly IServiceCollection _services = services;

        public ITypeResolver Build()
        {
            // The provider snapshots the collection at this point, so registrations added after
            // Build are not visible to the returned resolver.
            return new CustomTypeResolver(_services.BuildServiceProvider());
        }

        public void Register(Type service, Type implementation)
        {
            _services.AddSingleton(service, implementation);
        }

        public void RegisterInstance(Type service, object implementation)
        {
            _services.AddSingleton(service, implementation);
        }

        public void RegisterLazy(Type service, Func<object> func)
        {
            // As a singleton, the factory runs at most once, on first resolution, and the provider
            // argument is ignored.
            _services.AddSingleton(service, (provider) => func());
        }
    }

    public sealed class CustomTypeResolver(IServiceProvider provider) : ITypeResolver
    {
        private readonly IServiceProvider _provider = provider ?? throw new ArgumentNullException(nameof(provider));

        public object? Resolve(Type? type)
        {
            ArgumentNullException.ThrowIfNull(type);
            // GetRequiredService throws for an unregistered type instead of returning null.
            return _provider.GetRequiredService(type);
        }
    }
    #endregion Resolve TypeRegistrar
}
