/*
 * Holds the main window state: it owns the measure stand and turns commands into changes to it.
 * Create New resets the generator, load and line to fixed defaults. Open reads a JSON model file
 * and copies its values into the stand's view models, while Save and Save As build the same model
 * from the current state and write it. The last used file name is kept in App.AppProperties, and
 * it decides whether Save writes directly or asks for a name.
 */
#nullable enable
#pragma warning disable WPF0001 // Change "Name" type to "string"
#pragma warning disable CS0657 // Не допустимый атрибут "field"

using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using LongLine.Models;
using LongLine.Services.Interfaces;
using LongLine.ViewModels.Domain;

using MathCore.WPF;
using MathCore.WPF.Commands;
using MathCore.WPF.ViewModels;

namespace LongLine.ViewModels;

internal class MainWindowViewModel : TitledViewModel
{
    private string? _Name;
    public string? Name
    {
        get => _Name;
        set
        {
            // An empty name is replaced by a default text, and the window title is rebuilt only
            // when Set reports an actual change.
            if (value is { Length: 0 })
                value = $"Структура линии передачи v{App.Version}";
            if (!Set(ref _Name, value)) return;
            Title = value is { Length: 0 } ? $"Длинная линия {App.Version}" : $"{value} - длинная линия v{App.Version}";
        }
    }

    /// <summary>
    /// The stand is created on first access and bound to this view model, so every later access
    /// reuses the same stand.
    /// </summary>
    [field: AllowNull, MaybeNull]
    public MeasureStandViewModel MeasureStand => field ??= new MeasureStandViewModel(new(), this);

    [field: AllowNull, MaybeNull]
    public IUserDialog UserDialog { get; }

    public MainWindowViewModel(IUserDialog UserDialog) => this.UserDialog = UserDialog;

    #region CreateNewCommand

    [field: AllowNull, MaybeNull]
    public ICommand CreateNewCommand => field ??= Command.New(OnCreateNewCommandExecuted);

    private void OnCreateNewCommandExecuted()
    {
        // Forgetting the last file makes the next Save ask for a name; the properties save is
        // started without being awaited.
        if (App.AppProperties.LastModelFileName is { })
        {
            App.AppProperties.LastModelFileName = null;
            _ = App.SaveAppPropertiesAsync();
        }

        var generator = MeasureStand.Generator;
        var load      = MeasureStand.Load;
        var long_line = MeasureStand.LongLine;

        generator.Frequency_MHz = 500;
        generator.Power_dBm     = 0d;

        load.Real  = 40;
        load.Imaginary = 70;

        long_line.Items.Clear();
        // The default line's wavenumber, 2π·500e6/3e8 or about 10.47 rad/m, matches the 500 MHz
        // frequency set above.
        long_line.Items.Add(new TransmissionLineViewModel
        {
            Length     = 1.2,
            Impedance  = 50,
            Losses     = 0,
            Wavenumber = 2 * Math.PI * 500e6 / 3e8
        });
    }

    #endregion

    #region OpenCommand

    [field: AllowNull, MaybeNull]
    public ICommand OpenCommand => field ??= Command.New(OnOpenCommandExecutedAsync);

    public async Task OnOpenCommandExecutedAsync()
    {
        var file_name = FileDialogEx
            .OpenFile("Открыть стенд")
           .AddFilter("Модель", "*.lmd")
           .AddFilterAllFiles()
           .GetFileName();

        // A cancelled dialog returns null, and nothing is loaded.
        if (file_name is null) return;

        await LoadModelAsync(file_name).ConfigureAwait(false);
    }

    public async Task LoadModelAsync(string FileName, CancellationToken Cancel = default)
    {
        SaveLoadLineModel? model;
        try
        {
            await using var stream = File.OpenRead(FileName);
            // ConfigureAwait(true) keeps the UI thread for the message box and for the view model
            // updates that follow.
            model = await JsonSerializer.DeserializeAsync<SaveLoadLineModel>(
                stream,
                SaveLoadLineModelJsonSerializerContext.Default.Options,
                Cancel)
               .ConfigureAwait(true);
        }
        catch (JsonException e)
        {
            // A malformed file is reported and the stand falls back to the new-model defaults.
            // Other errors, such as a missing file, pass to the caller.
            MessageBox.Show(e.Message, "Ошибка загрузки модели", MessageBoxButton.OK, MessageBoxImage.Warning);
            OnCreateNewCommandExecuted();
            return;
        }

        // A model without a generator, a load or at least one element is ignored, and the current
        // stand is left as it was.
        if (model is not
            {
                Name: var model_name, Generator: { } generator,
                Load:      { } load,
                Elements: [_, ..] elements
            })
            return;

        Name = model_name;

        var generator_model = MeasureStand.Generator;
        // The file keeps frequency in Hz and power in linear form, so 5e8 becomes 500 MHz here.
        generator_model.Frequency_MHz = generator.Frequency / 1e6;
        generator_model.Power_Linear  = generator.Power;

        var load_model = MeasureStand.Load;
        load_model.Real  = load.Re;
        load_model.Imaginary = load.Im;

        var line_items = MeasureStand.LongLine.Items;
        line_items.Clear();


        // Each saved element type maps back to its view model, and an unknown type stops loading
        // with an exception.
        foreach (var full_element in elements)
            line_items.Add(full_element switch
            {
                SaveLoadLineModel.Line { Length: var length, W: var w, Losses: var losses } =>
                    new TransmissionLineViewModel { Length = length, Impedance = w, Losses = losses },
                SaveLoadLineModel.Loop { Impedance: var impedance, Parallel: var parallel } =>
                    new LoopViewModel { Impedance = impedance, IsParallel = parallel },
                _ => throw new NotImplementedException("Неизвестный тип элемента линии: " + full_element.GetType().Name)
            });

        // The properties file is written only when the opened file differs from the remembered
        // one.
        if (App.AppProperties.LastModelFileName == FileName) return;

        App.AppProperties.LastModelFileName = FileName;
        await App.SaveAppPropertiesAsync(Cancel).ConfigureAwait(false);
    }

    #endregion

    #region SaveCommand

    [field: AllowNull, MaybeNull]
    public ICommand SaveCommand => field ??= Command.New(OnSaveCommandExecutedAsync);

    private async Task OnSaveCommandExecutedAsync()
    {
        var file_name = App.AppProperties.LastModelFileName;
        // An empty or missing remembered name sends Save through the Save As dialog.
        if (file_name is { Length: > 0 })
            await SaveModelToFileAsync(file_name).ConfigureAwait(false);
        else
            await OnSaveAsCommandExecutedAsync().ConfigureAwait(false);
    }

    #endregion

    #region SaveAsCommand

    [field: AllowNull, MaybeNull]
    public ICommand SaveAsCommand => field ??= Command.New(OnSaveAsCommandExecutedAsync);

    private async Task OnSaveAsCommandExecutedAsync()
    {
        var file_name = FileDialogEx
           .CreateFile("Сохранить стенд")
           .AddFilter("Модель", "*.lmd")
           .AddFilterAllFiles()
           .GetFileName();

        if (file_name is null) return;

        await SaveModelToFileAsync(file_name).ConfigureAwait(false);
    }

    private async Task SaveModelToFileAsync(string FileName, CancellationToken Cancel = default)
    {
        var generator = MeasureStand.Generator;
        // Value is deconstructed into the real and imaginary parts of the load impedance.
        var (load_re, load_im) = MeasureStand.Load.Value;

        var model = new SaveLoadLineModel
        {
            Name = Name,
            Generator = new SaveLoadLineModel.GeneratorModel
            {
                Frequency = generator.Frequency_MHz * 1e6,
                Power     = generator.Power_Linear
            },
            Load = new SaveLoadLineModel.LoadModel
            {
                Re = load_re,
                Im = load_im
            },
            Elements = MeasureStand.LongLine.Items
               .Select(item => item switch
                {
                    TransmissionLineViewModel t => (SaveLoadLineModel.LineElement)new SaveLoadLineModel.Line
                    {
                        // Line impedance is stored under W, the same name that loading reads back.
                        Length = t.Length,
                        W      = t.Impedance,
                        Losses = t.Losses
                    },
                    LoopViewModel l => new SaveLoadLineModel.Loop
                    {
                        Impedance = l.Impedance,
                        Parallel = l.IsParallel
                    },
                    _ => throw new NotImplementedException("Неизвестный тип элемента линии: " + item.GetType().Name)
                })
               .ToArray()
        };

        // File.Create overwrites any existing file, and the file name is remembered only after
        // serialization completes.
        await using var stream = File.Create(FileName);
        await JsonSerializer.SerializeAsync(
            stream,
            model,
            SaveLoadLineModelJsonSerializerContext.DefaultOptions,
            Cancel).ConfigureAwait(false);
        App.AppProperties.LastModelFileName = FileName;
        await App.SaveAppPropertiesAsync(Cancel).ConfigureAwait(false);
    }

    #endregion
}
