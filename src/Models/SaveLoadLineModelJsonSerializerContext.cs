/*
 * Defines a source-generated System.Text.Json context for SaveLoadLineModel and its nested Line
 * and Loop types. It writes camelCase, indented JSON with enums as strings and omits default
 * values. Reading accepts trailing commas, comments and numbers given as strings. DefaultOptions
 * copies the generated options and adds an encoder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LongLine.Models;

[global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(GenerationMode = JsonSourceGenerationMode.Metadata | JsonSourceGenerationMode.Serialization, IgnoreReadOnlyProperties = false, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault, UseStringEnumConverter = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip, WriteIndented = true, NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals, Converters = new Type[1] { typeof (global::LongLine.Models.LineElementConverter)})]
[global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::LongLine.Models.SaveLoadLineModel))]
[global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::LongLine.Models.SaveLoadLineModel.Line))]
[global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::LongLine.Models.SaveLoadLineModel.Loop))]
public partial class SaveLoadLineModelJsonSerializerContext : JsonSerializerContext
{
    // Stays null until DefaultOptions is first read, which then caches the copied options here.
    [MaybeNull]
    private static JsonSerializerOptions _DefaultOptions;

    /// <summary>
    /// The default <see cref="global::System.Text.Json.JsonSerializerOptions"/> instance for this context.
    /// </summary>
    public static JsonSerializerOptions DefaultOptions => _DefaultOptions ??= new global::System.Text.Json.JsonSerializerOptions(Default.Options)
    {
        Encoder = global::System.Text.Encodings.Web.JavaScriptEncoder.Create(global::System.Text.Unicode.UnicodeRanges.BasicLatin, global::System.Text.Unicode.UnicodeRanges.Cyrillic),
    };
}
