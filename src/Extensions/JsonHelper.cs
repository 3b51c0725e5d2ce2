/*
 * Holds one shared JSON serializer setup that skips comments, accepts trailing commas and reads
 * int-or-string values through a converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lorreren.K8sGenCli.Extensions;

internal static class JsonHelper
{
    public static JsonSerializerOptions JsonSerializerOptions { get; } = new()
    {
        ReadCommentHandling = JsonCommentHandling.Skip,
        Converters = { new Int32OrStringV1Converter() },
        AllowTrailingCommas = true
    };
}
