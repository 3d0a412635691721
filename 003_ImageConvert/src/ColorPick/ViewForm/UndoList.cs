/*
 * Records palette-view edits as undo entries and replays them in either direction. Each Set*
 * method of UndoList packs an edit into an object array whose layout depends on the pattern and
 * passes it to the base class through NewDataSet. The base calls back through DoXXdoCore into
 * UndoOperator.Do, which unpacks the same array and calls the matching ac* method on the
 * OnePalletView. In every layout, slot 0 is the parent control and slot 1 is the view, and
 * EnableCheck depends on that. The slot order in a Set* method and in its UndoOperator reader must
 * change together.
 */
namespace ColorPick.ViewForm {
    using ImageCD.PalletData;
    using ImageCD.PalletData.Group;
    using DalnoBex;

    /// <summary>
    /// Each replay method returns false if any cast or call throws, for example when the view slot
    /// is null or a slot holds the wrong type.
    /// </summary>
    static class UndoOperator {
        /// <summary>
        /// Reads the SetColorSet layout: x in slot 2, y in slot 3, the new color in slot 4 and the
        /// previous color in slot 5.
        /// </summary>
        static private bool ColorSet(object[] data, bool undo) {
            try {
                var view = (data[1] as OnePalletView);
                var x = (int)data[2];
                var ln = (int)data[3];
                // Undo restores the previous color from slot 5, and redo reapplies the new color
                // from slot 4.
                var cr = undo ? (System.Drawing.Color)data[5] : (System.Drawing.Color)data[4];
                    // Passing fromUndo true keeps the replayed edit from being recorded again.
                    view.acColorSet(x, ln, cr, fromUndo: true);
            } catch {
                return false;
            }
            return true;
        }

        static private bool HeadName(object[] data, bool undo) {
            try {
                var view = (data[1] as OnePalletView);
                var x = (int)data[2];
                // Slot 3 holds the new name and slot 4 the previous one, so undo picks slot 4.
                var nm = undo ? (string)data[4] : (string)data[3];
                view.acNameChange(x, nm, fromUndo: true);

             } catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reverses an insert by deleting the recorded line at x. Do also calls it to redo a
        /// delete.
        /// </summary>
        static private bool LineInsert(object[] data)  {
            try {
                var view = (data[1] as OnePalletView);
                var x = (int)data[2];
                var ln = (ColorRowLine)data[3];
                view.acLineDelete(x, ln, true);
            } catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reverses a delete by reinserting the recorded line at x into the group from slot 4. Do
        /// also calls it to redo an insert.
        /// </summary>
        static private bool LineDelete(object[] data)  {
            try {
                var view = (data[1] as OnePalletView);
                var x = (int)data[2];
                var ln = (ColorRowLine)data[3];
                var g = (PalletGroup)data[4];
                view.acLineInsert(x, ln, g, true);
            } catch {
                return false;
            }
            return true;
        }

        static private bool LineMove(object[] data, bool vctUndo) {
            try {
                var view = (data[1] as OnePalletView);
                var cat = (int)data[2];
                var dog = (int)data[3];
                var g1 = (PalletGroup)data[4];
                var g2 = (PalletGroup)data[5];
                // Undo moves the line from dog back to cat with group g2, and redo moves it from
                // cat to dog with group g1.
                if(vctUndo) view.acLineMove(dog, cat, g2, true);
                    else view.acLineMove(cat, dog, g1, true);

            } catch {
                return false;
            }
            return true;
        }


        public static bool Do(DoData data, bool vctUndo) {
            if(data.Ptrn == UndoPtrn.ColorSet) return ColorSet((object[])data.Data, vctUndo);
            if(data.Ptrn == UndoPtrn.HeadName) return HeadName((object[])data.Data, vctUndo);
            // The insert and delete patterns are mirror images, so each direction calls the
            // opposite helper.
            if(data.Ptrn == UndoPtrn.LineInsert) {
                if(vctUndo) return LineInsert((object[])data.Data);
                return LineDelete((object[])data.Data);
            }
            if(data.Ptrn == UndoPtrn.LineDelete) {
                if(vctUndo) return LineDelete((object[])data.Data);
                return LineInsert((object[])data.Data);
            }
            if(data.Ptrn == UndoPtrn.LineMove) return LineMove((object[])data.Data, vctUndo);
            // Any pattern not handled above reports failure.
            return false;
        }

    }



    class UndoList : DalnoBex.UndoListPrime {

        protected override System.Func<DoData, bool, bool> DoXXdoCore => delegate(DoData d, bool vct) {
            return UndoOperator.Do(d, vct);
        };

        /// <summary>
        /// Returns false for every entry, whatever it holds.
        /// </summary>
        protected override bool UniteCheck(DoData data) {
            return false;
        }

        /// <summary>
        /// An entry is replayable only while both the parent control in slot 0 and the view in slot
        /// 1 exist and are not disposed. A short array or a non-control value also yields false.
        /// </summary>
        protected override bool EnableCheck(object[] data) {
            try {
                System.Func<System.Windows.Forms.Control, bool> vfCheck = delegate(System.Windows.Forms.Control c) {
                    if(c == null) return true;
                    if(c.IsDisposed) return true;
                    return false;
                };

                var cPrt = data[0] as System.Windows.Forms.Control;
                var cFrm = data[1] as System.Windows.Forms.Control;
                if(vfCheck(cPrt)) return false;
                if(vfCheck(cFrm)) return false;
            }catch {
                return false;
            }
            return true;

        }



        /// <summary>
        /// c is the color being applied and memo is the color it replaces. Undo restores memo.
        /// </summary>
        public void SetColorSet(System.Windows.Forms.Control parent, OnePalletView view, int x, int y, System.Drawing.Color c, System.Drawing.Color memo) {

            var data = new object[] { parent, view, x, y, c, memo };
            var doData = new DoData(UndoPtrn.ColorSet, data);
            base.NewDataSet(doData);
        }

        public void SetHeadName(System.Windows.Forms.Control parent, OnePalletView view, int x, string name, string memo) {
            var data = new object[] { parent, view, x, name, memo };
            var doData = new DoData(UndoPtrn.HeadName, data);
            base.NewDataSet(doData);
        }

        public void SetLineInsert(System.Windows.Forms.Control parent, OnePalletView view, int x, ColorRowLine ln, PalletGroup group) {
            var data = new object[] { parent, view, x, ln, group };
            var doData = new DoData(UndoPtrn.LineInsert, data);
            base.NewDataSet(doData);
        }

        public void SetLineDelete(System.Windows.Forms.Control parent, OnePalletView view, int x, ColorRowLine memo, PalletGroup group) {
            var data = new object[] { parent, view, x, memo, group };
            var doData = new DoData(UndoPtrn.LineDelete, data);
            base.NewDataSet(doData);
        }

        /// <summary>
        /// cat is the source index and dog is the target index. g1 is passed when the move is
        /// redone and g2 when it is undone.
        /// </summary>
        public void SetLineMove(System.Windows.Forms.Control parent, OnePalletView view, int cat, int dog, PalletGroup g1, PalletGroup g2) {
            var data = new object[] { parent, view, cat, dog, g1, g2 };
            var doData = new DoData(UndoPtrn.LineMove, data);
            base.NewDataSet(doData);
        }

    }
}
