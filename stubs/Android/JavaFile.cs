// Stand-in for Java's java.io.File: a path on this machine.
namespace Android
{
    public class JavaFile
    {
        public readonly string Path;

        public JavaFile(string path)
        {
            Path = path;
        }

        public bool exists() => System.IO.File.Exists(Path);
    }
}
