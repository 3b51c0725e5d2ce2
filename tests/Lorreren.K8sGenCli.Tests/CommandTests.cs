/*
 * End-to-end runs of gen, gen-multi, gen-multi-ci and reset in folders from TestProject. The tests
 * check the written files, the .csproj item groups, and the -99 result when a run fails.
 */
namespace Lorreren.K8sGenCli.Tests;

public class CommandTests
{
    /// <summary>
    /// The settings name no Dockerfile image, so it falls back to the lowercased PackageId, "api"
    /// for Api.csproj. The exposed port 8080 is also the service's target port.
    /// </summary>
    private const string Settings = """
        { "Dockerfile": { "ExposePorts": [ { "Name": "http", "Port": 8080 } ] },
          "K8sDeployment": { "Replicas": 2, "ServiceSpec": { "Ports": [ { "Port": 80, "TargetPort": 8080 } ] } } }
        """;

    [Fact]
    public void Gen_writes_the_three_files_and_both_item_groups_and_keeps_an_edited_file_unless_forced()
    {
        var folder = Path.Combine(TestProject.NewFolder(), "Api");
        var csproj = TestProject.Create(folder, settings: Settings);

        Assert.Equal(0, TestProject.Run(folder, "gen"));

        var manifest = Path.Combine(folder, "k8s-deployment.yaml");
        var yaml = File.ReadAllText(manifest);
        Assert.Contains("kind: Service", yaml);
        Assert.Contains("replicas: 2", yaml);
        // "api" is the PackageId, which falls back to AssemblyName and then to the file name Api;
        // Generate lowercases it.
        Assert.Contains("image: '{{registry_host}}/api:{{tag}}'", yaml);
        Assert.Contains("ENTRYPOINT [\"dotnet\", \"Api.dll\"]", File.ReadAllText(Path.Combine(folder, "Dockerfile")));
        Assert.Contains("/api:${env.BUILD_NUMBER}", File.ReadAllText(Path.Combine(folder, "Jenkinsfile")));
        var project = File.ReadAllText(csproj);
        // Both labelled item groups come from dependentUpon.Generate, which gen passes.
        Assert.Contains("Label=\"k8sgencli\"", project);
        Assert.Contains("Label=\"k8sgencli-appsettings\"", project);

        File.WriteAllText(manifest, "edited");
        // Without -f the edited manifest exists, so Generate skips it and only prints that it was
        // kept.
        TestProject.Run(folder, "gen");
        Assert.Equal("edited", File.ReadAllText(manifest));
        // With -f all three files are rewritten, and the output must match the first run exactly.
        TestProject.Run(folder, "gen", "-f");
        Assert.Equal(yaml, File.ReadAllText(manifest));
    }

    [Fact]
    public void Dockerfile_and_Jenkinsfile_follow_the_project_type_ports_and_folders()
    {
        var root = TestProject.NewFolder();
        TestProject.Create(Path.Combine(root, "Api"), settings: Settings);
        TestProject.Create(Path.Combine(root, "Worker"), "Microsoft.NET.Sdk");
        File.WriteAllText(Path.Combine(root, "k8s-multi.json"),
            """[ { "ProjectFolderName": "Api" }, { "ProjectFolderName": "Worker", "OutFolder": "deploy" } ]""");

        // The multi file's folder, root, is the base folder, so Jenkinsfile paths come out as
        // Worker/deploy/..., with backslashes turned into slashes.
        TestProject.Run(root, "gen-multi-ci", "k8s-multi.json");

        var api = File.ReadAllText(Path.Combine(root, "Api", "Dockerfile"));
        Assert.Contains("FROM mcr.microsoft.com/dotnet/sdk:8.0 AS build", api);
        // This test expects Api's default project type to be the web Sdk, which gives aspnet; 8.0
        // is the \d+\.\d+ match in TargetFramework.
        Assert.Contains("FROM mcr.microsoft.com/dotnet/aspnet:8.0\n", api);
        Assert.Contains("\nEXPOSE 8080\n", api);
        var worker = File.ReadAllText(Path.Combine(root, "Worker", "deploy", "Dockerfile"));
        Assert.Contains("FROM mcr.microsoft.com/dotnet/runtime:8.0\n", worker);
        // Worker has no settings file, so ExposePorts is null and %EXPOSE% becomes an empty
        // string.
        Assert.DoesNotContain("EXPOSE", worker);
        var jenkinsfile = File.ReadAllText(Path.Combine(root, "Worker", "deploy", "Jenkinsfile"));
        Assert.Contains("IMAGE = \"${env.REGISTRY_HOST}/worker:${env.BUILD_NUMBER}\"", jenkinsfile);
        Assert.Contains("-f Worker/deploy/Dockerfile Worker\"", jenkinsfile);
        Assert.Contains("s|{{registry_host}}|${env.REGISTRY_HOST}|g' -e 's|{{tag}}|${env.BUILD_NUMBER}|g' Worker/deploy/k8s-deployment.yaml", jenkinsfile);
    }

    [Fact]
    public void Gen_multi_generates_each_listed_project()
    {
        var root = TestProject.NewFolder();
        var api = TestProject.Create(Path.Combine(root, "src", "Api"));
        var worker = TestProject.Create(Path.Combine(root, "src", "Worker"), "Microsoft.NET.Sdk");
        File.WriteAllText(Path.Combine(root, "k8s-multi.json"),
            """[ { "ProjectFolderName": "src/Api" }, { "ProjectFolderName": "src/Worker", "OutFolder": "deploy" } ]""");

        Assert.Equal(0, TestProject.Run(root, "gen-multi", "k8s-multi.json"));

        Assert.True(File.Exists(Path.Combine(root, "src", "Api", "k8s-deployment.yaml")));
        Assert.True(File.Exists(Path.Combine(root, "src", "Worker", "deploy", "k8s-deployment.yaml")));
        // gen-multi passes dependentUpon, so each listed .csproj gets the k8sgencli item group.
        Assert.Contains("Label=\"k8sgencli\"", File.ReadAllText(api));
        Assert.Contains("Label=\"k8sgencli\"", File.ReadAllText(worker));
    }

    [Fact]
    public void Gen_multi_ci_leaves_the_project_file_as_it_was()
    {
        var root = TestProject.NewFolder();
        var api = TestProject.Create(Path.Combine(root, "Api"));
        var before = File.ReadAllText(api);
        File.WriteAllText(Path.Combine(root, "k8s-multi.json"), """[ { "ProjectFolderName": "Api" } ]""");

        Assert.Equal(0, TestProject.Run(root, "gen-multi-ci", "k8s-multi.json"));

        Assert.True(File.Exists(Path.Combine(root, "Api", "k8s-deployment.yaml")));
        // gen-multi-ci passes null for dependentUpon, so the .csproj text must stay identical.
        Assert.Equal(before, File.ReadAllText(api));
    }

    [Fact]
    public void Reset_removes_the_generated_files_and_the_item_group_but_keeps_the_settings()
    {
        var folder = Path.Combine(TestProject.NewFolder(), "Api");
        var csproj = TestProject.Create(folder, settings: Settings);
        TestProject.Run(folder, "gen");

        Assert.Equal(0, TestProject.Run(folder, "reset"));

        // Reset deletes only the three generated names, so k8sgencli.json stays.
        Assert.Equal(["Api.csproj", "k8sgencli.json"], Directory.GetFiles(folder).Select(Path.GetFileName).Order());
        Assert.DoesNotContain("Label=\"k8sgencli\"", File.ReadAllText(csproj));
    }

    [Fact]
    public void A_null_image_in_the_settings_is_named_after_the_project()
    {
        var folder = Path.Combine(TestProject.NewFolder(), "Api");
        // An explicit null replaces the default DockerfileImageConfig, so Generate's ??= new()
        // recreates it before filling the name with "api".
        TestProject.Create(folder, settings: """{ "Dockerfile": { "Image": null, "ExposePorts": [ { "Name": "http", "Port": 8080 } ] } }""");

        Assert.Equal(0, TestProject.Run(folder, "gen"));

        Assert.Contains("image: '{{registry_host}}/api:{{tag}}'", File.ReadAllText(Path.Combine(folder, "k8s-deployment.yaml")));
    }

    [Fact]
    public void A_folder_without_a_project_file_ends_in_the_handler()
    {
        // An empty folder has no .csproj, so Open throws FileNotFoundException, and the run must
        // return -99 instead of 0.
        Assert.Equal(-99, TestProject.Run(TestProject.NewFolder(), "gen"));
    }

    [Fact]
    public void A_wrong_value_in_the_settings_prints_the_json_error_with_its_path()
    {
        var folder = TestProject.NewFolder();
        // A string where Port must be an int makes deserialization fail, and the bad value's JSON
        // path must reach the captured console.
        TestProject.Create(folder, settings: """{ "K8sDeployment": { "ServiceSpec": { "Ports": [ { "Port": "eighty" } ] } } }""");
        var output = TestProject.CaptureConsole();

        Assert.Equal(-99, TestProject.Run(folder, "gen"));

        Assert.Contains("$.K8sDeployment.ServiceSpec.Ports[0].Port", output.ToString());
    }
}
