/*
 * Process-wide flags telling whether startup launched the send-return form or the one-manage form.
 * Both stay false unless startup sets them.
 */
namespace Cooperate
{
    public static class CpStartHolder
    {
        public static bool IsSrStart
        {
            get;
            set;
        }

        public static bool IsOmStart
        {
            get;
            set;
        }
    }
}
