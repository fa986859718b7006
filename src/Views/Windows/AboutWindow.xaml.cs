/*
 * Acts on a Label whose Content is a Run with non-empty text, treated as an email address. A left
 * click opens it as a mailto link through the shell. The context-menu command copies it to the
 * clipboard.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace LongLine.Views.Windows;

/// <summary>
/// Логика взаимодействия для AboutWindow.xaml
/// </summary>
public partial class AboutWindow
{
    public AboutWindow ()
    {
        InitializeComponent();
    }

    private void OnEmailMouseDown ( object sender, MouseButtonEventArgs e )
    {
        if ( e.LeftButton != MouseButtonState.Pressed ) return;

        // For a Run whose text is "a@b", email becomes "a@b". Any other content, or empty text,
        // gives null and nothing happens.
        var email = sender is Label
        {
            Content: Run { Text: { Length: > 0 } _email }
        }
            ? _email
            : null;

        if ( email is null )
            return;

        // UseShellExecute lets the operating system pass the mailto URI to its registered handler.
        Process.Start ( new ProcessStartInfo ( "mailto:" + email ) { UseShellExecute = true });
    }

    private void OnCopyEmailClick ( object sender, EventArgs e )
    {
        // The sender is either the label itself or a MenuItem in a ContextMenu whose
        // PlacementTarget is a Label.
        var label = sender as Label
            ?? ( sender is MenuItem { Parent: ContextMenu { PlacementTarget: Label target } } ? target : null );

        var email = label is
            {
                Content: Run { Text: { Length: > 0 } _email }
            }
                ? _email
                : null;

        if ( email is null )
            return;

        Clipboard.SetText ( email );
    }
}
