using System.IO;

namespace ImageCD {
    /// <summary>
    /// Settings that the windows hand to the image parts: the palette folder and the modes that
    /// the settings file switches on.
    /// </summary>
    public static class IceConnect {
        public static string PalletTop { get; set; }

        /// <summary>
        /// False unless the settings file turns it on.
        /// </summary>
        public static bool IsMasterMode { get; set; }

        public static bool IsAdvanceMode { get; private set; }

        public static void AdvanceOn() {
            IsAdvanceMode = true;
        }

        /// <summary>
        /// The folder whose palette files a list at path names: the palette folder when it is set,
        /// else the list's own folder; null when neither exists.
        /// </summary>
        public static string TryGetPalletTop(string path) {
            if (Directory.Exists(PalletTop)) { return PalletTop; }
            var dir = Path.GetDirectoryName(path);
            return Directory.Exists(dir) ? dir : null;
        }
    }
}
