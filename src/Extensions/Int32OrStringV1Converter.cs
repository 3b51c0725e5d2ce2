using KubeClient.Models;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lorreren.K8sGenCli.Extensions;

/// <summary>
/// Reads a port given as a JSON number or string, and writes it back the same way.
/// </summary>
internal class Int32OrStringV1Converter : JsonConverter<Int32OrStringV1>
{
    public override Int32OrStringV1 Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => reader.TokenType == JsonTokenType.Number ? reader.GetInt32() : reader.GetString()!;

    public override void Write(Utf8JsonWriter writer, Int32OrStringV1 value, JsonSerializerOptions options)
    {
        if (int.TryParse(value.Value, out var number))
        {
            writer.WriteNumberValue(number);
        }
        else
        {
            writer.WriteStringValue(value.Value);
        }
    }
}
