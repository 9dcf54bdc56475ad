// Stand-in, not a decoder: the obfuscator's integer-keyed lookup tables. The strings and types
// they stood for are not part of this source and stay hidden, so every string lookup returns an
// empty string and the type lookup returns typeof(string): a plain type, and the one that lets
// SaveDataSet's pipe table (built when MainWindow starts) set MaxLength on its columns.
namespace StringResources
{
    public static class StringTable
    {
        public static string x6auxyJ34o(int id) { return string.Empty; }
        public static string GetString(int id) { return string.Empty; }
    }
}

namespace App.StringResources
{
    public static class StringTable
    {
        public static string GetString(int id) { return string.Empty; }
    }
}

namespace ResourceRoot
{
    public static class Messages
    {
        public static string GetString(int id) { return string.Empty; }
    }
}

namespace App.Reflection
{
    public static class MetadataResolver
    {
        public static System.RuntimeTypeHandle GetTypeHandle(int token) { return typeof(string).TypeHandle; }
    }
}
