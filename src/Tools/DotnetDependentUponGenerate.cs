/*
 * Adds or removes labelled ItemGroup blocks in a .NET project file, taking the XML from templates
 * embedded as resources. Generate adds the k8sgencli and k8sgencli-appsettings groups when they
 * are missing, or replaces them when isForce is set. Reset removes only the k8sgencli group. Both
 * methods write the file back only when they changed something.
 */
using Lorreren.K8sGenCli.Contracts;
using Lorreren.K8sGenCli.Entities;
using Lorreren.K8sGenCli.Extensions;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Lorreren.K8sGenCli.Tools;

public class DotnetDependentUponGenerate : IDotnetDependentUponGenerate
{
    #region Method
    public void Generate(DotnetProjectInfo dotnetProjectInfo, bool isForce = false)
    {
        var hasChanged = false;
        var xdoc = XDocument.Load(dotnetProjectInfo.ProjectFile.FullName);

        #region Template & Config
        // The XPath matches only a root element named Project with no XML namespace, and takes the
        // first ItemGroup carrying this label.
        var el_config = xdoc.XPathSelectElement("Project/ItemGroup[@Label='k8sgencli']");
        if (el_config is null || isForce)
        {
            // With isForce the old group is removed and the new one is appended at the end of the
            // root, so its position in the file moves.
            el_config?.Remove();

            // The resource name is built from Program's namespace plus the template path.
            var el_new = XElement.Parse(ManifestResourceStreamHelper.GetString(typeof(Program), $"{typeof(Program).Namespace}.Templates.DotnetDependentUponTemplate.xml"));
            xdoc.Root!.Add(el_new);

            hasChanged = true;
        }
        #endregion Template & Config

        #region AppSettings
        var el_config_as = xdoc.XPathSelectElement("Project/ItemGroup[@Label='k8sgencli-appsettings']");
        if (el_config_as is null || isForce)
        {
            el_config_as?.Remove();

            var el_new = XElement.Parse(ManifestResourceStreamHelper.GetString(typeof(Program), $"{typeof(Program).Namespace}.Templates.DotnetDependentUponAppSettingsTemplate.xml"));
            xdoc.Root!.Add(el_new);

            hasChanged = true;
        }
        #endregion AppSettings

        // When both groups already exist and isForce is false, the project file is left untouched
        // on disk.
        if (hasChanged)
        {
            Write(xdoc, dotnetProjectInfo.ProjectFile.FullName);
        }
    }

    public void Reset(DotnetProjectInfo dotnetProjectInfo)
    {
        var hasChanged = false;
        var xdoc = XDocument.Load(dotnetProjectInfo.ProjectFile.FullName);

        #region Template & Config
        var el_config = xdoc.XPathSelectElement("Project/ItemGroup[@Label='k8sgencli']");
        // The k8sgencli-appsettings group that Generate adds is not removed here.
        if (el_config is not null)
        {
            el_config.Remove();
            hasChanged = true;
        }
        #endregion Template & Config

        if (hasChanged)
        {
            Write(xdoc, dotnetProjectInfo.ProjectFile.FullName);
        }
    }

    private static void Write(XDocument doc, string path)
    {
        // Output uses four-space indentation and no XML declaration, and overwrites the original
        // file.
        var xml_settings = new XmlWriterSettings() { Indent = true, IndentChars = "    ", OmitXmlDeclaration = true, Encoding = Encoding.UTF8 };
        // Disposing the writer flushes and closes the file before Write returns.
        using var writer = XmlWriter.Create(path, xml_settings);
        doc.WriteTo(writer);
    }
    #endregion Method
}
