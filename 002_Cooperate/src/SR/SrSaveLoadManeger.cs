/*
 * Routes save and load requests to their operators. The constructor builds the save and load
 * operators and the settings unit over the shared state. Save_FromButton maps to Operation_Normal,
 * Save_FromRight maps to Operation_New, and a dropped path goes to the loader's Operation.
 */
using Cooperate.SR.Svldr;

namespace Cooperate.SR
{
    internal class SrSaveLoadManeger
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        SaveOperateUnit Saver;
        LoadOperateUnit Loader;
        internal SrSettingUnit Setting=new SrSettingUnit();

        internal SrSaveLoadManeger(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;
            Saver = new SaveOperateUnit(data, lcl, unit);
            Loader = new LoadOperateUnit(data, lcl, unit);
            Setting.DataSet(data, lcl, unit);
        }

        internal void Save_FromButton()
        {
            Saver.Operation_Normal();//保存
        }
        internal void Save_FromRight()
        {
            Saver.Operation_New();
        }

        internal void Load_FromDrop(string path)
        {
            Loader.Operation(path);
        }

    }
}
