// Stand-in for MathCore.WPF.FileDialogEx (MathCore.WPF is not served by any registry here): a
// builder over Microsoft.Win32's open and save file dialogs.
using Microsoft.Win32;

namespace MathCore.WPF;

public class FileDialogEx
{
    private readonly FileDialog _Dialog;
    private readonly List<string> _Filters = [];

    private FileDialogEx(FileDialog Dialog, string Title)
    {
        _Dialog = Dialog;
        _Dialog.Title = Title;
    }

    public static FileDialogEx OpenFile(string Title) => new(new OpenFileDialog(), Title);

    public static FileDialogEx CreateFile(string Title) => new(new SaveFileDialog(), Title);

    public FileDialogEx AddFilter(string Name, string Mask)
    {
        _Filters.Add($"{Name} ({Mask})|{Mask}");
        return this;
    }

    public FileDialogEx AddFilterAllFiles() => AddFilter("Все файлы", "*.*");

    /// <summary>The chosen path, or null when the dialog is cancelled</summary>
    public string? GetFileName()
    {
        _Dialog.Filter = string.Join("|", _Filters);
        return _Dialog.ShowDialog() == true ? _Dialog.FileName : null;
    }
}
