using DropTray.Raws;

namespace DropTray.Rawser
{
    internal static class GetData
    {
        /// <summary>
        /// The row's own source path for the role asked (Active or Work); null when the row has no
        /// source or another role is asked.
        /// </summary>
        public static string ActiveSourcePath(RawBar rw, Para ptn)
        {
            var source = rw?.ThisSource;
            if (source == null) return null;
            if (ptn == Para.Active) return source.ActivePath;
            if (ptn == Para.Work) return source.WorkPath;
            return null;
        }
    }
}
