/*
 * Gives the display name of a send entry. If IsNothing is false for MyName, that name is used as
 * is. Otherwise the entry's position in unit.Dat.GetSendCores() decides: index 0 gives "Output"
 * and, for example, index 2 gives "Send2". An entry that is not in that list yields "LostData".
 */
using DalnoBex;

namespace Cooperate.SR.Sndr
{
    /// <summary>
    /// SenderOption通過時の情報
    /// </summary>
    class SendInfoUnit : SrUnderUnit
    {

        internal string GetViewName(SendOptionData data)
        {
            var list = unit.Dat.GetSendCores();
            if (list.Contains(data))
            {
                var index = list.IndexOf(data);
                return GetViewName(data, index);
            }

            return "LostData";
        }

        internal string GetViewName(SendOptionData data, int i)
        {
            var name = data.MyName;
            if (name.IsNothing())
            {
                if (i == 0)
                {
                    return "Output";
                }
                else
                {
                    return string.Format("Send{0}", i);
                }
            }
            else
            {
                return name;
            }
        }
    }
}
