using System.IO;
using System.Reflection;

namespace Lorreren.K8sGenCli.Extensions;

internal static class ManifestResourceStreamHelper
{
    /// <summary>
    /// fullPath must be the full manifest resource name in the assembly defining type. The whole
    /// resource is returned as text.
    /// </summary>
    public static string GetString(System.Type type, string fullPath)
    {
        var asm = IntrospectionExtensions.GetTypeInfo(type).Assembly;
        using var stream = asm.GetManifestResourceStream(fullPath);
        using var reader = new System.IO.StreamReader(stream);
        return reader.ReadToEnd();
    }
}
