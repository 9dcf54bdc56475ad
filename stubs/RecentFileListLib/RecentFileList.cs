// Stand-in for the outside RecentFileList control (assembly RecentFileListLib), which no package
// registry serves. Written from its callers in MainWindow: a Separator placed in the File menu that
// shows the recent model files as menu items beside itself, keeps them across runs in a text file
// under the user's application data folder, and raises MenuClick with the clicked file's path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public class RecentFileList : Separator
    {
        public class MenuClickEventArgs : EventArgs
        {
            public MenuClickEventArgs(string filepath) { Filepath = filepath; }
            public string Filepath { get; private set; }
        }

        public event EventHandler<MenuClickEventArgs> MenuClick;

        public int MaxNumberOfFiles { get; set; } = 9;

        private readonly string storePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ZALVALIX", "RecentFiles.txt");
        private readonly List<MenuItem> shownItems = new List<MenuItem>();

        public RecentFileList()
        {
            Loaded += (s, e) => ShowFiles();
        }

        public void InsertFile(string filepath)
        {
            List<string> files = LoadFiles().Where(f => !string.Equals(f, filepath, StringComparison.OrdinalIgnoreCase)).ToList();
            files.Insert(0, filepath);
            SaveFiles(files.Take(MaxNumberOfFiles));
            ShowFiles();
        }

        public void RemoveFile(string filepath)
        {
            SaveFiles(LoadFiles().Where(f => !string.Equals(f, filepath, StringComparison.OrdinalIgnoreCase)));
            ShowFiles();
        }

        private List<string> LoadFiles()
        {
            return File.Exists(storePath) ? File.ReadAllLines(storePath).Where(l => l.Length > 0).ToList() : new List<string>();
        }

        private void SaveFiles(IEnumerable<string> files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllLines(storePath, files);
        }

        private void ShowFiles()
        {
            if (!(Parent is MenuItem menu)) return;
            foreach (MenuItem item in shownItems) menu.Items.Remove(item);
            shownItems.Clear();
            List<string> files = LoadFiles();
            Visibility = files.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            int index = menu.Items.IndexOf(this);
            for (int i = 0; i < files.Count; i++)
            {
                string path = files[i];
                MenuItem item = new MenuItem { Header = string.Format("_{0} {1}", i + 1, path) };
                item.Click += (s, e) => MenuClick?.Invoke(this, new MenuClickEventArgs(path));
                shownItems.Add(item);
                menu.Items.Insert(index + 1 + i, item);
            }
        }
    }
}

namespace RecentFileListLib
{
    /// <summary>Holds the namespace that ClassLibrary/Pipe.xaml.cs imports.</summary>
    internal static class NamespaceMarker
    {
    }
}
