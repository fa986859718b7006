/*
 * Reads and writes a polymorphic line element as JSON. Reading buffers the whole object, chooses
 * the Line or Loop subtype from its "type" string and deserializes that subtype with the same
 * options. Writing serializes the value as its runtime subtype.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LongLine.Models;

public class LineElementConverter : JsonConverter<SaveLoadLineModel.LineElement>
{
    public override SaveLoadLineModel.LineElement Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // The value is buffered whole so that "type" can be found wherever it sits in the object.
        // Its raw text is then parsed again as the chosen subtype.
        using var jsonDoc = JsonDocument.ParseValue(ref reader);
        var root = jsonDoc.RootElement;

        if (root.TryGetProperty("type", out var typeElement))
        {
            switch (typeElement.GetString())
            {
                case "line":
                    // Passing the same options does not route back into this converter, because by
                    // default it only claims the exact base type.
                    return JsonSerializer.Deserialize<SaveLoadLineModel.Line>(root.GetRawText(), options);
                case "loop":
                    return JsonSerializer.Deserialize<SaveLoadLineModel.Loop>(root.GetRawText(), options);
            }
        }

        // A missing "type" property, or any value other than "line" or "loop", ends here.
        throw new JsonException("Неизвестный тип LineElement.",
            path: null,
            lineNumber: null,
            bytePositionInLine: reader.TokenStartIndex);
    }

    public override void Write(
        Utf8JsonWriter writer,
        SaveLoadLineModel.LineElement value,
        JsonSerializerOptions options)
    {
        // Any other runtime subtype falls to the default branch and throws.
        switch (value)
        {
            case SaveLoadLineModel.Line lineValue:
                JsonSerializer.Serialize(writer, lineValue, options);
                break;
            case SaveLoadLineModel.Loop loopValue:
                JsonSerializer.Serialize(writer, loopValue, options);
                break;
            default:
                throw new JsonException("Неизвестный тип LineElement.");
        }
    }
}
