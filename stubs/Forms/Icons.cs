// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System.Drawing;

namespace MelriNo.Forms
{
    /// <summary>The framework's icons; blank placeholders of the named size.</summary>
    public static class Icons
    {
        public static Bitmap Info_24 { get; } = new Bitmap(24, 24);
        public static Bitmap Settings_32 { get; } = new Bitmap(32, 32);
    }
}
