/*
 * Parses single lines of the form name>value, an older Set:name/value form, and digit=value,
 * trimming whitespace around the parts. The GetDouble variants return a success flag with both
 * parts, and GetDoubleAction passes them to a callback only on success.
 */
using System.Text.RegularExpressions;

namespace DalnoBex
{
    public static class RgxReadP
    {
        #region 返し値が設定や対になっているもの

        public static (bool, string, string) GetDouble(string st)
        {
            if (!st.IsNothing())
            {
                // The lazy first group stops at the first >, so " key > a>b " gives key and a>b. A
                // line with nothing after > does not match.
                Regex result = new Regex("^[\\s]*(.+?)[\\s]*>[\\s]*(.+?)[\\s]*$");
                if (result.IsMatch(st))
                {
                    Match match = result.Match(st);
                    if (match.Success)
                    {
                        return (true, match.Groups[1].Value, match.Groups[2].Value);
                    }
                }
            }

            return (false, null, null);
        }

        public static (bool, string, string) GetDoubleEmpty(string st)
        {
            if (!st.IsNothing())
            {
                // Same as GetDouble, except the value may be empty, so key> gives key and an empty
                // string.
                Regex result = new Regex("^[\\s]*(.+?)[\\s]*>[\\s]*(.*?)[\\s]*$");
                if (result.IsMatch(st))
                {
                    Match match = result.Match(st);
                    if (match.Success)
                    {
                        return (true, match.Groups[1].Value, match.Groups[2].Value);
                    }
                }
            }

            return (false, null, null);
        }

        public static bool GetDoubleAction(string st,System.Action<string, string> act)
        {
            return GetDoubleAction(st, act, false);
        }

        public static bool GetDoubleAction(string st, System.Action<string,string> act,bool E)
        {
            bool resulting;
            string name;
            string comment;

            (bool, string, string) data;
            // E chooses GetDoubleEmpty, which accepts an empty value; otherwise a value is
            // required.
            if (E)
            {
                data = GetDoubleEmpty(st);
            }
            else
            {
                data = GetDouble(st);
            }
            resulting = data.Item1;
            name = data.Item2;
            comment = data.Item3;

            if (resulting)
            {
                act(name, comment);
                return true;
            }
            return false;
        }

        public static bool OldSetAction(string st, System.Action<string,string> act)
        {
            // The first group is greedy and takes everything up to the last slash, so Set:a/b/c
            // gives a/b and c. A null line throws ArgumentNullException from the regex.
            Regex result = new Regex("^Set:(.+)/(.+)$");
            if (result.IsMatch(st))
            {
                Match match = result.Match(st);
                if (match.Success)
                {
                    act(match.Groups[1].Value, match.Groups[2].Value);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 数字が統合されているもの

        public static bool GetNumEqual(string st,out int left,out string right)
        {
            if(!st.IsNothing())
            {
                // Only a single digit with an optional minus sign is accepted before =, so 3= x
                // gives 3 and x, while 12=x fails.
                Regex result = new Regex("^(-?[0-9])=[\\s]*(.+?)[\\s]*$");
                if (result.IsMatch(st))
                {
                    Match match = result.Match(st);
                    if (match.Success)
                    {
                        var num = match.Groups[1].Value;
                        if(int.TryParse(num,out left))
                        {
                            right = match.Groups[2].Value;
                            return true;
                        }
                    }
                }
            }
            // On failure both outputs are reset to 0 and null, since out parameters must be
            // assigned.
            left = 0;
            right = null;

            return false;
        }

        #endregion

    }
}
