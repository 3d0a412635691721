/*
 * Keeps a frame count for each column x in data.Frames, one byte per column, where 0 means unset.
 * GetFrame falls back to lcl.DefaultFrame when nothing usable is stored, and SetFrame grows the
 * array so any column can be written.
 */
using System.Collections.Generic;
using System.Linq;
using DalnoBex;


namespace Cooperate.SR
{
    /// <summary>
    /// フレーム時間分割
    /// </summary>
    internal class ListFrameUnit:SrUnderUnit
    {
        internal int GetFrame(int x)
        {
            int f = GetFramePrime(x);
            if (f == 0)
            {
                return lcl.DefaultFrame;
            }
            else
            {
                return f;
            }
        }
        /// <summary>
        /// Returns 0 both when Frames is null and when x is not contained in the array, so callers
        /// cannot tell these cases from a stored 0.
        /// </summary>
        internal int GetFramePrime(int x)
        {
            byte[] bts = data.Frames;
            if(bts!=null)
            {
                if(Extend_Once.IndexContains(bts, x))
                {
                    return bts[x];
                }
            }
            return 0;
        }
        internal void SetFrame(int x, byte f)
        {
            byte[] bts = data.Frames;
            if(bts==null)
            {
                byte[] nb = new byte[x + 1];
                nb[x] = f;
                data.Frames = nb;
            }
            else
            {
                // Growing case: the array is copied to a list, padded with 0 from its current
                // length up to x - 1, and f is appended at x. For example, length 3 and x = 5
                // gives [a, b, c, 0, 0, f].
                if(!Extend_Once.IndexContains(bts, x))
                {
                    List<byte> vs = bts.ToList();
                    for (int i = bts.Length; i < (x + 1); i++)
                    {
                        if (i == x) { vs.Add(f); }
                        else
                        {
                            vs.Add(0);
                        }
                    }
                    data.Frames= vs.ToArray();
                    return;
                }
                else
                {
                    bts[x] = f;
                }
            }
        }
        internal void SetFrames(byte[] bts)
        {
            data.Frames = bts;
        }
    }
}
