// Stand-in for Android's android.net.Uri: a file URI.
namespace Android
{
    public class Uri
    {
        private string text;

        public static Uri fromFile(JavaFile file) => new Uri { text = "file://" + file.Path };

        public override string ToString() => text;
    }
}
