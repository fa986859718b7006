/*
 * Starts the WPF application around a lazily built generic host whose services, view models and
 * views are registered through extension methods. On startup it handles a version switch, loads
 * persisted settings from a JSON file beside the assembly, starts the host and reopens the last
 * model file through the main window view model. Settings are held in a static field, and
 * assigning AppProperties writes them back to the same file. On exit, or when startup fails, the
 * host is stopped and disposed.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Windows;

using LongLine.Infrastructure.Extensions;
using LongLine.Models;
using LongLine.Services;
using LongLine.ViewModels;
using LongLine.Views;
using LongLine.Views.Windows;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace LongLine;

public partial class App : Application
{
    /// <summary>
    /// Null until Host is first read; the attributes let it be declared non-nullable while holding
    /// null.
    /// </summary>
    [AllowNull, MaybeNull]
    private static	IHost	__Host;

    /// <summary>
    /// With no file-version attribute, "0.0" is parsed, giving version 0.0.
    /// </summary>
    public static	Version?	Version => Version.Parse (typeof (App).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute> ()?.Version ?? "0.0");

    /// <summary>
    /// Reading this builds the host on first use if it does not yet exist.
    /// </summary>
    public static IServiceProvider Services => Host.Services;

    public static	IConfiguration	Configuration => Services.GetRequiredService<IConfiguration> ();

    /// <summary>
    /// Numeric boxes update their source on every key: without this, WPF writes the value back into
    /// the box at once and a typed decimal point ("1.") disappears.
    /// </summary>
    public App () => FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

    /// <summary>
    /// Environment.GetCommandLineArgs includes the executable path as its first element, so the
    /// host builder receives it along with the real arguments.
    /// </summary>
    public static IHost Host => __Host ??= CreateHostBuilder(Environment.GetCommandLineArgs()).Build();

    public static IHostBuilder CreateHostBuilder ( string[] args ) =>
        Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder ( args )
            .ConfigureServices ( ConfigureServices );

    private static void ConfigureServices ( HostBuilderContext host, IServiceCollection services )
    {
        // Registration runs in this order: services, then view models, then views.
        services
            .AddServices ()
            .AddViewModels ()
            .AddViews ();
    }

    /// <summary>
    /// Settings are loaded before Host is first read, so the host is built only after they are in
    /// place.
    /// </summary>
    protected override async void OnStartup ( StartupEventArgs e )
    {
        // Обработка параметров запуска приложения
        var args = Environment.GetCommandLineArgs ();
        // Running with "--version" prints the version, for example "0.0" when the attribute is
        // absent, and ends the process with code 0 before any host exists.
        if ( args.Any(arg => arg is "-v" or "--ver" or "--version") )
        {
            Console.WriteLine ( $"{Version}" );
            Environment.Exit ( 0 );
            return;
        }

        // Внедряем DI хост приложения
        try
        {
            // A null result leaves the default settings object in place. This happens when the
            // file is missing, six bytes or shorter, unreadable or not valid JSON.
            var app_properties = await LoadAppPropertiesAsync ().ConfigureAwait ( true );     // Загружаем свойства приложения
            if ( app_properties != null )
                __AppProperties = app_properties;

            var host = Host;                        // Инициализируем хост приложения
            base.OnStartup ( e );
            // Continues on the UI thread: the model load and Shutdown below touch WPF objects.
            await host.StartAsync ().ConfigureAwait ( true );           // Запускаем хост приложения

            var main_window_model = Services.Get<MainWindowViewModel>();

            var last_file = __AppProperties.LastModelFileName;
            // Only a non-empty name of a file that still exists is reopened.
            if ( last_file is { Length: > 0 } && File.Exists(last_file) )
                await main_window_model.LoadModelAsync ( last_file ).ConfigureAwait ( true );
        }
        catch (Exception e1)
        {
            // Any startup failure is printed, the host is stopped if possible, and the application
            // shuts down.
            Console.WriteLine ( e1 );
            try
            {
                using var host = Host;                              // Получаем хост приложения
                await host.StopAsync ().ConfigureAwait ( true );               // И останавливаем его
            }
            catch { }
            finally
            {
                // Runs in finally so the application exits even when stopping the host throws.
                Current.Shutdown ();
            }
        }
    }

    protected override async void OnExit ( ExitEventArgs e )
    {
        // Освобождаем DI хост
        try
        {
            // The using declaration disposes the host only after StopAsync below has completed.
            using var host = Host;
            base.OnExit ( e );
            await host.StopAsync ().ConfigureAwait ( false );
        }
        catch ( Exception )
        {
            try
            {
                using var host = Host;                  // получаем хост приложения
                await host.StopAsync ().ConfigureAwait ( false );   // И останавливаем его
            }
            catch { }
            finally
            {
                Current.Shutdown ();
            }
        }
    }

    /// <summary>
    /// The setter saves only when Equals reports a different value. It starts
    /// SaveAppPropertiesAsync without awaiting it, so it returns before the file is written.
    /// </summary>
    public static AppPropertiesModel AppProperties
    {
        get => __AppProperties;
        set
        {
            if ( Equals ( value, __AppProperties ) ) return;
            __AppProperties = value;
            SaveAppPropertiesAsync ();
        }
    }
    private static AppPropertiesModel __AppProperties = new ();


    /// <summary>
    /// Reads the settings file from the directory of the application assembly. It returns null when
    /// that directory or file is unusable or the file fails to read or parse; other exceptions
    /// propagate.
    /// </summary>
    private static async Task<AppPropertiesModel?> LoadAppPropertiesAsync ( CancellationToken Cancel = default )
    {
        var path = Path.GetDirectoryName ( typeof ( App).Assembly.Location );
        if ( path is not { Length: > 0 } ) return null;

        var info = new DirectoryInfo ( path );
        if ( info is not { Exists: true } ) return null;

        var properties_file = info.CreateFileInfo ( "StandProperties.json" );
        if ( properties_file is not { Exists: true, Length: > 6 } )
           return null;

        try
        {
            await using var stream = properties_file.OpenRead ();
            return await JsonSerializer.DeserializeAsync<AppPropertiesModel> ( stream, AppPropertiesModelJsonSerializationContext.Default.Options, Cancel ).ConfigureAwait ( false );
        }
        catch ( IOException ) { return null; }
        catch ( JsonException ) { return null; }
    }

    public static async Task SaveAppPropertiesAsync ( CancellationToken Cancel = default )
    {
        var path = Path.GetDirectoryName ( typeof ( App ).Assembly.Location );
        if ( path is not { Length: > 0 } ) return;

        var info = new DirectoryInfo ( path );
        if ( info is not { Exists: true } ) return;
        
        var properties_file = info.CreateFileInfo ( "StandProperties.json" );

        // Makes up to ten attempts. After an IOException it waits 100 ms before retrying, so
        // locked-file retries last about one second at most. Other exceptions are printed and
        // retried at once. A cancelled delay throws out of the loop.
        for ( var i = 0; i < 10; i++ )
        {
            try
            {
                // Create truncates an existing file, so each attempt writes the whole document
                // afresh.
                await using var stream = properties_file.Create ();
                await JsonSerializer.SerializeAsync ( stream, __AppProperties, AppPropertiesModelJsonSerializationContext.Default.Options, Cancel ).ConfigureAwait ( false );
                break;
            }
            catch ( IOException )
            {
                await Task.Delay ( 100, Cancel ).ConfigureAwait ( false );
            }
            catch ( Exception e )
            {
                Console.WriteLine ( e );
            }
        }
    }
}
