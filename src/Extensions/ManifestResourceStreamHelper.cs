/*
 * Reads a resource embedded in the given type's assembly by its full manifest name and returns all
 * of its text.
 */
namespace Lorreren.K8sGenCli.Extensions;

internal static class ManifestResourceStreamHelper
{
    public static string GetString(Type type, string fullPath)
    {
        using var stream = type.Assembly.GetManifestResourceStream(fullPath);
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}
