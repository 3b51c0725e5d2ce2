/*
 * Unit tests for K8sDeploymentGenerate. Each builds the manifest for a fixed Api project and a
 * chosen config, parses it as multi-document YAML and checks nodes by path.
 */
using AutoMapper;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Tools;
using Microsoft.Extensions.DependencyInjection;
using System.Xml.Linq;
using YamlDotNet.Core;
using YamlDotNet.RepresentationModel;

namespace Lorreren.K8sGenCli.Tests;

public class K8sDeploymentGenerateTests
{
    /// <summary>
    /// Built from the program's own service setup, so this is the same IMapper the commands are
    /// given.
    /// </summary>
    private static readonly IMapper Mapper = Program.GetServices().BuildServiceProvider().GetRequiredService<IMapper>();

    /// <summary>
    /// The manifest's documents, each by its kind.
    /// </summary>
    private static Dictionary<string, YamlMappingNode> Generate(K8sDeploymentConfig config, string? image = "api")
    {
        // An empty <Project /> has no properties, so AssemblyName and PackageId both fall back to
        // "Api" and TargetFramework is null.
        var info = new DotnetProjectInfo(new FileInfo("Api.csproj"), XElement.Parse("<Project />"));
        var dockerfile = new DockerfileConfig { Image = { Image = image }, ExposePorts = [new PortConfig { Name = "http", Port = 8080 }] };
        var generate = new K8sDeploymentGenerate(info, config, dockerfile, Mapper);
        generate.Init();
        var stream = new YamlStream();
        stream.Load(new StringReader(generate.Generate()));
        // Keyed by kind, so two documents of the same kind would make ToDictionary throw.
        return stream.Documents.Select(d => (YamlMappingNode)d.RootNode).ToDictionary(d => At(d, "kind").ToString());
    }

    /// <summary>
    /// Walks nested mapping keys; a missing key or a non-mapping node along the path throws.
    /// </summary>
    private static YamlNode At(YamlNode node, params string[] keys) => keys.Aggregate(node, (n, key) => ((YamlMappingNode)n)[key]);

    private static Dictionary<string, string> Map(YamlNode node) => ((YamlMappingNode)node).ToDictionary(e => e.Key.ToString(), e => e.Value.ToString());

    private static K8sDeploymentConfig WithServicePort() => new() { ServiceSpec = new() { Ports = [new() { Port = 80, TargetPort = 8080 }] } };

    [Fact]
    public void No_service_without_ports()
    {
        // A null ServiceSpec and one with no ports both give the Deployment alone. The expected
        // order also puts Service ahead of Deployment.
        Assert.Equal(["Deployment"], Generate(new K8sDeploymentConfig()).Keys);
        Assert.Equal(["Deployment"], Generate(new K8sDeploymentConfig { ServiceSpec = new() }).Keys);
        Assert.Equal(["Service", "Deployment"], Generate(WithServicePort()).Keys);
    }

    [Fact]
    public void Service_selector_equals_the_pod_labels_and_the_deployment_selector()
    {
        var manifest = Generate(WithServicePort());

        var selector = Map(At(manifest["Service"], "spec", "selector"));
        // Both labels carry "api", and all three places must agree, or the Service would select no
        // pods.
        Assert.Equal(new Dictionary<string, string> { ["app"] = "api", ["tier"] = "api" }, selector);
        Assert.Equal(selector, Map(At(manifest["Deployment"], "spec", "template", "metadata", "labels")));
        Assert.Equal(selector, Map(At(manifest["Deployment"], "spec", "selector", "matchLabels")));
    }

    [Fact]
    public void Service_port_is_named_after_its_exposed_port_with_a_plain_numeric_target_port()
    {
        var port = (YamlMappingNode)((YamlSequenceNode)At(Generate(WithServicePort())["Service"], "spec", "ports"))[0];

        var targetPort = (YamlScalarNode)port["targetPort"];
        // TargetPort 8080 must come out as a plain scalar, so YAML reads it as a number, not a
        // quoted string. The name "http" comes from the exposed port 8080.
        Assert.Equal(("8080", ScalarStyle.Plain), (targetPort.Value, targetPort.Style));
        Assert.Equal("http", port["name"].ToString());
        Assert.Equal("TCP", port["protocol"].ToString());
    }

    [Fact]
    public void Container_gets_only_given_resources_and_pull_policy()
    {
        var config = new K8sDeploymentConfig
        {
            Containers =
            [
                new() { Resources = new() { Limits = new() { Memory = "512Mi" }, Requests = new() { CPU = "250m" } } },
                new() { Name = "sidecar", Image = "busybox", ImagePullPolicy = K8sImagePullPolicy.Always },
            ]
        };

        var containers = (YamlSequenceNode)At(Generate(config)["Deployment"], "spec", "template", "spec", "containers");

        var app = (YamlMappingNode)containers[0];
        Assert.Equal(new Dictionary<string, string> { ["memory"] = "512Mi" }, Map(At(app, "resources", "limits")));
        Assert.Equal(new Dictionary<string, string> { ["cpu"] = "250m" }, Map(At(app, "resources", "requests")));
        // A null ImagePullPolicy must leave the key out entirely rather than write an empty value.
        Assert.False(app.Children.ContainsKey("imagePullPolicy"));
        Assert.Equal("Always", At(containers[1], "imagePullPolicy").ToString());
    }

    [Fact]
    public void Exposed_ports_go_to_the_unnamed_container_when_no_image_is_named()
    {
        // image: null reaches the generator directly, bypassing the fallback in
        // GenerateHelper.Generate, and the container without a Name must still get the exposed
        // ports.
        var manifest = Generate(new K8sDeploymentConfig { Containers = [new() { Image = "busybox" }] }, image: null);

        var container = At(manifest["Deployment"], "spec", "template", "spec", "containers");
        var port = ((YamlSequenceNode)At(((YamlSequenceNode)container)[0], "ports"))[0];
        Assert.Equal(new Dictionary<string, string> { ["name"] = "http", ["containerPort"] = "8080" }, Map(port));
        // The deployment name must still be "api" when no image is set.
        Assert.Equal("api", At(manifest["Deployment"], "metadata", "name").ToString());
    }
}
