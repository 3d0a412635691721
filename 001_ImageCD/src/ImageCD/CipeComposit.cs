/*
 * Routes a list to one of two compositors by its element type. CipeView lists are drawn with GDI+
 * by CipeCompositObject, and CipeData lists are merged as raw bytes by CipeDompositObject. Each
 * compositor is used once, calling Prepare, then Operation, then a result getter.
 */
using DalnoBex;
using System.Collections.Generic;

namespace ImageCD {
    internal static class CipeComposit {

        //合成
        internal static CipeView GetCompositView(List<CipeView> list) {
            return CreateObject(list).GetResult();
        }
        internal static CipeView GetCompositView(List<CipeData> list) {
            return CreateObject(list).GetResultView();
        }
        internal static CipeByte GetCompositByte(List<CipeData> list) {
            return CreateObject(list).GetResultByte();
        }
        

        private static CipeCompositObject CreateObject(List<CipeView> list) {
            var co = new CipeCompositObject();
            co.Prepare(list);
            co.Operation();
            return co;
        }
        private static CipeDompositObject CreateObject(List<CipeData> list) {
            var co = new CipeDompositObject();
            co.Prepare(list);
            co.Operation();
            return co;
        }
    }
}
