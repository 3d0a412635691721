/*
 * Decides which raw types the trays take and converts raws before they enter a joint. Check
 * reports whether a joint type and a raw type match. TryChange hands back either the given raw or
 * a converted one.
 */
using System;
using DropTray.Raws;
using DropTray.Raws.Joint;

namespace DropTray.Rawser.Remad
{
    /// <summary>
    /// .RawBarをほかのジョイントに挿入できないようにする形式で
    /// 受け入れない判定にするための処理
    /// ブランチに受け入れ条件を持たせるのではなく
    /// ここで選定して移し替えをしてしまうという移設式。
    /// </summary>
    static class Fitter
    {
        /// <summary>
        /// ジョイントと ラウ が対称になるか
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="tc"></param>
        /// <returns></returns>
        internal static bool Check(Type tp, Type tc)
        {
            // Only MainTray or ChildTray paired with ChildCube matches, compared by exact type.
            if (tp == typeof(MainTray) || tp == typeof(ChildTray))
            {
                if (tc == typeof(ChildCube)) return true;
            }
            return false;
        }

        //おそらくはジョイントから条件入ってこのメソッド使う
        internal static RawBar TryChange(JointPrime jr, RawBar prime)
        {
            Type t = jr.GetType();
            // For other joints the raw is returned unchanged.
            if (t == typeof(MainTray) || t == typeof(ChildTray))
            {
                return PtnTray(prime);
            }
            return prime;
        }
        /// <summary>
        /// トレーにまつわる変換措置
        /// 正方形にしか受け入れないので
        /// </summary>
        /// <param name="prime"></param>
        /// <returns></returns>
        private static RawBar PtnTray(RawBar prime)
        {
            ChildCube cl = prime as ChildCube;
            // A ChildCube is replaced by the result of RawConvert.BGLine_FromCube; any other raw
            // passes through as is.
            if (cl != null) return RawConvert.BGLine_FromCube(cl);
            return prime;
        }
    }
}
