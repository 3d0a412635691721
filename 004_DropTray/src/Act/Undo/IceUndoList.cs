/*
 * Undo list that sends every undo and redo through UndoRun.Start, accepts any data and never
 * merges a new record into an earlier one.
 */
using DalnoBex;
using System;

namespace DropTray.Act.Undo
{
    internal class IceUndoList : UndoListPrime
    {
        protected override Func<DoData, bool, bool> DoXXdoCore => (d, b) => UndoRun.Start(d, b);

        protected override bool EnableCheck(object[] data)
        {
            return true;
        }

        protected override bool UniteCheck(DoData data)
        {
            var c = Undoes.Count;

            return false;
        }
    }
}
