/*
 * Pushes an undo record into the IceUndoList that IceTop holds as TopUndoTank, and throws if that
 * entry is missing or another type.
 */
using DropTray.Forms;
using DropTray.Parts;
using DalnoBex;
using System;

namespace DropTray.Act.Undo
{
    internal static class CreateUndo
    {
        public static void SetRun(DoData data)
        {
            var tank = IceTop.Get(IceTopElm.TopUndoTank) as IceUndoList;
            if (tank == null)
            {
                throw new Exception();
            }
            tank.NewDataSet(data);
        }



    }
}
