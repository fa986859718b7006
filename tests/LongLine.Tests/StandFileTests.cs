/*
 * Round-trips the stand and settings models through System.Text.Json with their source-generated
 * contexts. It also checks that an unknown element type and a zero frequency are rejected on
 * reading or setting.
 */
using System.Text.Json;

using LongLine.Models;

namespace LongLine.Tests;

public class StandFileTests
{
    /// <summary>
    /// Writing with DefaultOptions but reading with Default.Options means any mismatch in naming or
    /// element-type handling between the two fails here.
    /// </summary>
    private static SaveLoadLineModel ReadBack(SaveLoadLineModel model) =>
        JsonSerializer.Deserialize<SaveLoadLineModel>(
            JsonSerializer.Serialize(model, SaveLoadLineModelJsonSerializerContext.DefaultOptions),
            SaveLoadLineModelJsonSerializerContext.Default.Options)!;

    [Fact]
    public void SavedStandReadsBackWithTheSameValuesAndElementKinds()
    {
        var model = new SaveLoadLineModel
        {
            Name = "Стенд",
            Generator = new() { Frequency = 5e8, Power = 2 },
            Load = new() { Re = 40, Im = 70 },
            Elements =
            [
                new SaveLoadLineModel.Line { Length = 1.2, W = 75, Losses = 0.1 },
                new SaveLoadLineModel.Loop { Impedance = 30, Parallel = true },
            ],
        };

        var read = ReadBack(model);

        Assert.Equal("Стенд", read.Name);
        Assert.Equal((5e8, 2d), (read.Generator.Frequency, read.Generator.Power));
        Assert.Equal((40d, 70d), (read.Load.Re, read.Load.Im));
        // The pattern checks show that each element came back as its own derived type, in order. A
        // wrong type yields default, and the equality fails.
        Assert.Collection(read.Elements,
            e => Assert.Equal((1.2, 75d, 0.1), e is SaveLoadLineModel.Line l ? (l.Length, l.W, l.Losses) : default),
            e => Assert.Equal((30d, true), e is SaveLoadLineModel.Loop l ? (l.Impedance, l.Parallel) : default));
    }

    [Fact]
    public void SettingsKeepTheLastModelFileName()
    {
        var options = AppPropertiesModelJsonSerializationContext.Default.Options;
        var json = JsonSerializer.Serialize(new AppPropertiesModel { LastModelFileName = @"C:\Стенды\линия.lmd" }, options);

        Assert.Equal(@"C:\Стенды\линия.lmd", JsonSerializer.Deserialize<AppPropertiesModel>(json, options)!.LastModelFileName);
    }

    [Fact]
    public void ElementOfUnknownTypeGivesJsonException()
    {
        // The type marker "coil" matches no element kind, so reading throws a JsonException
        // instead of producing some default element.
        const string json = """{ "elements": [ { "type": "coil", "length": 1 } ] }""";

        Assert.Throws<JsonException>(() =>
            JsonSerializer.Deserialize<SaveLoadLineModel>(json, SaveLoadLineModelJsonSerializerContext.Default.Options));
    }

    [Fact]
    public void GeneratorModelRefusesZeroFrequency() =>
        Assert.Throws<ArgumentOutOfRangeException>(() => new SaveLoadLineModel.GeneratorModel { Frequency = 0 });
}
