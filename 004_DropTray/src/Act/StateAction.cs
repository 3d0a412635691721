/*
 * Changes bars' state flags, stored number and the CubeActive or Open parameters, calling
 * IceTop.ReFree only when something actually changed. Each change goes through a core helper that
 * returns false when there is nothing to do and throws if the bar does not report the requested
 * value after the write. An Open change reloads only that bar through IceAction instead of
 * refreshing globally, while a CubeActive change first passes the bar to Rawser.RawSub.OnlyActive.
 */
using DropTray.Raws;
using System;
using System.Collections.Generic;

namespace DropTray.Act
{
    internal static class StateAction
    {

        private static void CommonReFree()
        {
            IceTop.ReFree();
        }



        /// <summary>
        /// Refreshes at most once after the whole list and only if at least one bar changed; an
        /// empty list does nothing.
        /// </summary>
        public static void CubeStateArray(List<RawBar> tank, StateName stt)
        {
            bool set = false;
            foreach (var bar in tank)
            {
                if (CubeStateOne(bar, stt))
                {
                    if (set == false)
                    {
                        set = true;
                    }
                }
            }
            if (set)
            {
                CommonReFree();
            }
        }
        /// <summary>
        /// Returns false without touching a bar that already reports the state; StateChange must
        /// make StateCheck true, otherwise this throws.
        /// </summary>
        static bool CubeStateOne(RawBar target, StateName stt)
        {
            if (target.StateCheck(stt))
            {
                return false;
            }
            target.StateChange(stt);
            if (target.StateCheck(stt) == false)
            {
                throw new Exception();
            }
            return true;

        }

        #region 


        /// <summary>
        /// Appends the last digit of num after the first NumbersNumber-1 digits of the current
        /// number. Example with NumbersNumber 3: current 12 and num 47 give "127", so 127 is
        /// stored; current 25 and num 6 give "256", which does not fit in a byte, so the number
        /// becomes 0.
        /// </summary>
        public static void NumberPush(RawBar target, int num)
        {
            var c = IceParam.NumbersNumber;
            var lastDigit = num.ToString()[num.ToString().Length - 1];
            byte curr = target.Number;
            var currText = curr.ToString();
            var newNumer = new char[c];
            int cop = Math.Min(currText.Length, c - 1);
            currText.CopyTo(0, newNumer, 0, cop);
            newNumer[cop] = lastDigit;
            byte tryNum = 0;
            if (byte.TryParse(new string(newNumer), out tryNum) == false)
            {
                tryNum = 0;
            }
            if (Number_Core(target, curr, tryNum))
            {
                CommonReFree();
            }
        }
        /// <summary>
        /// Sets the number to 0 and refreshes only if it was not already 0.
        /// </summary>
        public static void NumberReset(RawBar target)
        {
            byte curr = target.Number;
            if (Number_Core(target, curr, 0))
            {
                CommonReFree();
            }
        }
        /// <summary>
        /// Returns false without writing when the value is unchanged; throws if reading the number
        /// back does not give the value just written.
        /// </summary>
        static bool Number_Core(RawBar target, byte current, byte num)
        {
            if (current == num)
            {
                return false;
            }
            target.Number = num;
            if (target.Number != num)
            {
                throw new Exception();
            }
            return true;
        }
        #endregion


        #region 

        /// <summary>
        /// Toggles the parameter by reading its current value and setting the opposite.
        /// </summary>
        public static void ParaState(RawBar target, Para para)
        {
            bool b = GetPara(target, para);
            ParaState(target, para, !b);
        }
        public static void ParaState(RawBar target, Para para, bool on)
        {
            if (SetPara(target, para, on))
            {
                ParaAfter(target, para);
            }
        }
        /// <summary>
        /// Returns false with no write when the value already matches; only CubeActive and Open are
        /// supported, so any other Para throws. The read-back result decides whether ParaAfter
        /// runs.
        /// </summary>
        static bool SetPara(RawBar target, Para para, bool on)
        {
            if (GetPara(target, para) == on)
            {
                return false;
            }
            if (para == Para.CubeActive)
            {
                target.Active = on;
            }
            else if (para == Para.Open)
            {
                target.Open = on;
            }
            else
            {
                throw new Exception();
            }
            return GetPara(target, para) == on;
        }
        static bool GetPara(RawBar target, Para para)
        {
            if (para == Para.CubeActive)
            {
                return target.Active;
            }
            if (para == Para.Open)
            {
                return target.Open;
            }
            throw new Exception();
        }
        /// <summary>
        /// For CubeActive, OnlyActive runs and then the global refresh; for Open, only
        /// IceAction.CommonReload for this bar runs and the global refresh is skipped.
        /// </summary>
        static void ParaAfter(RawBar target, Para para)
        {

            if (para == Para.CubeActive)
            {
                Rawser.RawSub.OnlyActive(target);


            }
            if (para == Para.Open)
            {
                IceAction.CommonReload(target);
                return;
            }
            CommonReFree();
        }

        #endregion
    }
}
