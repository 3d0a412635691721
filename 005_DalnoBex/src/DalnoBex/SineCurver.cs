/*
 * Maps a byte through a sine-shaped S-curve whose midpoint output is set by a seed, with an
 * optional multiplier applied first and a choice of applying the curve once, twice, three times,
 * or averaging one and two passes. Settings come from constructor arguments or from a line-based
 * text block read by DataRead. The private setters clamp their inputs, so every value read from
 * text stays in range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DalnoBex
{
    public class SineCurver
    {
        public ConvPtn MyPtn;
        public enum ConvPtn
        {
            Normal,
            Dual,
            Three,
            OneHalf,
            None
        }

        int boostP = 100;
        /// <summary>
        /// Clamped to 0–1000; 100 means no boost, and the input is multiplied by BoostPer/100.
        /// </summary>
        public int BoostPer { set { boostP = Math.Min(Math.Max(0, value), 1000); } }
        bool IsBoost => boostP != 100;
        float Boost => boostP / 100f;

        int seedInt = 50;
        int SeedInt { set { seedInt = Math.Min(Math.Max(0, value), 100); } }
        double Seed => seedInt / 100d;

        int sepInt = 50;
        int SepInt { set { sepInt = Math.Min(Math.Max(0, value), 100); } }
        /// <summary>
        /// A SepInt of 50 gives 127, so inputs from 128 up use the upper half of the curve.
        /// </summary>
        byte SepByte => (byte)(sepInt * 255 / 100);

        public SineCurver() { }

        public SineCurver(int a, int b = 50)
        {
            SeedInt = a;
            SepInt = b;
        }

        public byte UserConvert(byte num)
        {
            if (IsBoost)
            {
                // Example: BoostPer 178 and input 200 gives 356, which is capped at 255 before the
                // curve runs.
                int i = (int)(num * Boost);
                if (i < 0) { num = 0; }
                else if (255 < i) { num = 255; }
                else { num = (byte)i; }
            }
            // None, or any pattern not listed here, returns the boosted input without a curve.
            if (MyPtn == ConvPtn.Normal) return Convert(num);
            if (MyPtn == ConvPtn.Dual) return DualConvert(num);
            if (MyPtn == ConvPtn.Three) return ThreeConvert(num);
            if (MyPtn == ConvPtn.OneHalf) return OneHalfConvert(num);
            return num;
        }

        public byte Convert(byte num)
        {
            // The 0–1 curve value is scaled to a byte and truncated.
            int i = (int)(ConvertD(num) * 255);
            if (i < 0) { return 0; }
            else if (255 < i) { return 255; }
            else { return (byte)i; }
        }
        public byte DualConvert(byte num)
        {
            byte n = Convert(num);
            return Convert(n);
        }
        byte ThreeConvert(byte num)
        {
            num = Convert(num);
            num = Convert(num);
            num = Convert(num);
            return num;
        }
        byte OneHalfConvert(byte num)
        {
            byte n1 = Convert(num);
            byte n2 = Convert(n1);
            // Both passes are added as ints before halving, so the sum cannot wrap.
            return (byte)((n1 + n2) / 2);
        }

        public double ConvertD(byte num)
        {
            // Inputs 0–255 map to angles from -π/2 to π/2, so the sine runs from -1 to 1.
            double f = Math.PI * num / 255 - Math.PI / 2;
            double k = Seed;
            double ha = Seed;
            // Below the split the output is Seed·sin+Seed, which goes from 0 up to Seed; above it
            // the output is (1-Seed)·sin+Seed, which goes from Seed up to 1. At the midpoint both
            // give Seed, so Seed 0.6 maps about 128 to 0.6.
            if (num > SepByte)
            {
                k = 1 - k;
                ha = 1 - k;
            }
            double res = Math.Sin(f) * k + ha;
            if (res < 0) { return 0; }
            if (res > 1) { return 1; }
            return res;
        }

        public List<string> DataRead(TextReader sr)
        {
            List<string> Ptn = new List<string>();
            // Reading stops at the closing tag or at the end of input, so a block without its tag
            // still returns what was collected.
            for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
            {
                if (line.Length == 0) { continue; }
                if (line == "</ConvertCurve>")
                {
                    return Ptn;
                }
                // Presets are applied as lines are met, so a later NumA or Boost line overrides
                // what a preset set.
                CurvePreSet(line);
                if (line == "NumA")
                {
                    // The value is on the next line, which this read takes, so it is not checked
                    // as a keyword itself.
                    SetFromText(sr.ReadLine(), 1);
                }
                if (line == "Boost")
                {
                    SetFromText(sr.ReadLine(), 0);
                }
                if (line == "Using")
                {
                    string ptn_num = sr.ReadLine();
                    // The next line is taken as a pattern name and kept only when it is exactly
                    // one character long.
                    PtnAdd(Ptn, ptn_num);
                }
            }
            return Ptn;
        }
        void CurvePreSet(string st)
        {
            if (st == "PreSetE")
            {
                // PreSetE and PreSetC both turn on two passes and differ only in seed.
                SeedInt = 60;
                MyPtn = ConvPtn.Dual;
            }
            if (st == "PreSetC")
            {
                SeedInt = 80;
                MyPtn = ConvPtn.Dual;
            }
            if (st == "PreSetL")
            {
                BoostPer = 178;
            }
        }
        void PtnAdd(List<string> Ptns, string ptn)
        {
            if (ptn == null) { return; }
            if (ptn.Length != 1) { return; }
            Ptns.Add(ptn);
        }
        void SetFromText(string st, int ptn)
        {
            if (st == null) { return; }
            // Text that does not parse is ignored, and the current setting is kept.
            if (int.TryParse(st, out int num))
            {
                if (ptn == 0) { BoostPer = num; }
                else if (ptn == 1) { SeedInt = num; }
                else if (ptn == 2) { SepInt = num; }
            }
        }
    }
}
