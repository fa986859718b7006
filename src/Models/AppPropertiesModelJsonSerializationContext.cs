using System.Text.Json;
using System.Text.Json.Serialization;

namespace LongLine.Models;

[JsonSerializable(typeof(AppPropertiesModel))]
[JsonSourceGenerationOptions(
    UseStringEnumConverter = true,
    PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase,
    WriteIndented = true,
    ReadCommentHandling = JsonCommentHandling.Skip,
    DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
    NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
    GenerationMode = JsonSourceGenerationMode.Metadata | JsonSourceGenerationMode.Serialization,
    AllowTrailingCommas = true)]
public partial class AppPropertiesModelJsonSerializationContext : JsonSerializerContext { }
