/*
 * Keeps undo and redo stacks of DoData steps, newest first and capped at 20 entries each, and
 * leaves applying a step to a subclass. Undo or redo pops steps until DoXXdoCore succeeds, then
 * moves that step to the opposite stack. NewDataSet pushes a new step and clears the redo stack.
 * Optional buttons are enabled from the stack counts when ButtonsCheck runs, and an optional label
 * shows a status line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DalnoBex
{
    /// <summary>
    /// ステップ制の適応クラスUndoListの前身。
    /// </summary>
    public abstract class UndoListPrime
    {
        #region ステップ制の適応クラス


        readonly int max = 20;
        protected LinkedList<DoData> Undoes = new LinkedList<DoData>();
        protected LinkedList<DoData> Redoes = new LinkedList<DoData>();
        Control UndoButton, RedoButton;
        Label state;

        /// <summary>
        /// Receives the step and true for undo or false for redo, and returns whether the step
        /// could be applied.
        /// </summary>
        protected abstract Func<DoData, bool, bool> DoXXdoCore { get; }
        protected abstract bool EnableCheck(object[] data);
        protected abstract bool UniteCheck(DoData data);


        public void DoUndo()
        {
            DoXXdo(true);
        }

        public void DoRedo()
        {
            DoXXdo(false);
        }

        private void DoXXdo(bool vctUndo)
        {
            var src = vctUndo ? Undoes : Redoes;
            var dst = vctUndo ? Redoes : Undoes;

            int warnCount = src.Count;
            int error = 0;

            while (true)
            {
                // A failed step is not put back. It is counted as an error and the next one is
                // tried, so one call may discard several steps.
                if (src.Count == 0) break;

                var top = src.First.Value;
                src.RemoveFirst();
                if (DoXXdoCore(top, vctUndo))
                {
                    SetAndCheck(top, dst);
                    break;
                }
                else
                {
                    error += 1;
                }
            }

            DebugState("ストック数：" + warnCount + "\u3000失敗数：" + error);
        }

        public void NewDataSet(DoData data)
        {
            // A true result from UniteCheck means the subclass absorbed the new data into an
            // existing step, so nothing is pushed; the redo stack is still cleared.
            if (!UniteCheck(data))
            {
                SetAndCheck(data);
            }

            Redoes.Clear();

            ButtonsCheck();
        }

        /// <summary>
        /// 内部用メソッド。新規入力を処理する専用
        /// </summary>
        private void SetAndCheck(DoData data)
        {
            SetAndCheck(data, Undoes);
        }

        /// <summary>
        /// 内部用メソッド。
        /// </summary>
        private void SetAndCheck(DoData data, LinkedList<DoData> list)
        {
            list.AddFirst(data);
            // Entries beyond max are removed from the oldest end, so adding a 21st step drops one.
            if(max<list.Count)
            {
                int diff = list.Count - max;

                for (int i = 0; i < diff; i++)
                {
                    list.RemoveLast();
                }
            }
        }

        /// <summary>
        /// もしその元のデータが消えていていら、それに関するステップを消す
        /// </summary>
        public void ActiveThrough()
        {
            // Entries whose Data fails EnableCheck are dropped and the order is kept. Button
            // states are not updated here.
            Func<LinkedList<DoData>, LinkedList<DoData>> func = old =>
            {
                LinkedList<DoData> allow = new LinkedList<DoData>();
                foreach (var v in old)
                {
                    if (EnableCheck(v.Data))
                    {
                        allow.AddLast(v);
                    }
                }
                return allow;
            };
            Undoes = func(Undoes);
            Redoes = func(Redoes);
        }

        // 入力をしたかどうかボタンを判定する
        public void ButtonsCheck()
        {
            if (UndoButton != null)
            {
                UndoButton.Enabled = Undoes.Count == 0 ? false : true;
            }
            if (RedoButton != null)
            {
                RedoButton.Enabled = Redoes.Count == 0 ? false : true;
            }
        }

        // ボタンを教える輸送メソッド
        public void ButtonsSet(Control b1, Control b2)
        {
            // b1 is the undo control and b2 the redo control.
            UndoButton = b1;
            RedoButton = b2;
            ButtonsCheck();
        }

        private void DebugState(string st)
        {
            if (state != null)
            {
                state.Text = st;
            }
        }

        public void DebugStateSet(Label lb)
        {
            state = lb;
        }

        #endregion
    }

    public class DoData
    {
        public UndoPtrn Ptrn;
        public object[] Data;

        public DoData(UndoPtrn p, object[] d)
        {
            Ptrn = p;
            Data = d;
        }
    }
}
