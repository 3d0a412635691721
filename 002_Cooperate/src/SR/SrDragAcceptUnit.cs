/*
 * Makes the main control a drop target for two kinds of payload. Files dragged in from outside are
 * passed to unit.GnL.Start.DropFileRun. Objects tagged "srCube" are moved through unit.CB.Move.
 * During the drag, DragOver keeps lcl.DropPoint set to the content cell under the cursor, or
 * Point.Empty, and repaints. DragDrop reads that point, so a cube lands wherever the last DragOver
 * recorded.
 */
using DalnoBex;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cooperate.SR
{
    internal class SrDragAcceptUnit
    {
        private SrData data;
        private SrLocal lcl;
        private SrUnit unit;

        internal SrDragAcceptUnit(SrData dt, SrLocal local, SrUnit uni)
        {
            data = dt;
            lcl = local;
            unit = uni;

            DragEventSet(lcl.Main);
        }

        private void DragEventSet(Control main)
        {
            main.AllowDrop = true;
            main.DragEnter += new DragEventHandler(main_DragEnter);
            main.DragOver += new DragEventHandler(main_DragOver);
            main.DragDrop += new DragEventHandler(main_DragDrop);
        }

        /// <summary>
        /// Chooses the cursor effect: Copy for files, Move for cubes, None otherwise. Files are
        /// tested first, so a payload that carries both is treated as a file.
        /// </summary>
        private void main_DragEnter(object sender, DragEventArgs e)
        {
            if (DragAnalyze.IsFileDrop(e))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (DragAnalyze.IsWordDrop(e, "srCube"))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void main_DragDrop(object sender, DragEventArgs e)
        {
            if (DragAnalyze.IsFileDrop(e))
            {
                DropFile(e);
                return;
            }
            if (DragAnalyze.IsWordDrop(e, "srCube"))
            {
                DropCube(e);
                return;
            }
        }

        private void main_DragOver(object sender, DragEventArgs e)
        {
            // The check after the as-cast makes a sender that is not a Control throw before
            // PointToClient is reached.
            var main = sender as Control;
            if(sender is Control == false)
            {
                throw new Exception();
            }

            // Event coordinates are screen-based. They are converted to client coordinates here
            // and then to a map cell through lcl.Pointer.BackPoint.
            Point dPoint = main.PointToClient(new Point(e.X, e.Y));
            Point cPoint = lcl.Pointer.BackPoint(dPoint.X, dPoint.Y);
            if(PreAddress.GetPart(cPoint) == MapPart.Cont)
            {
                lcl.DropPoint = cPoint;
            }
            else
            {
                // Point.Empty means no valid cell. It cannot collide with a real target, because
                // (0, 0) is the corner and GetPart never classifies it as Cont.
                lcl.DropPoint = Point.Empty;
            }
            // Repaints on every drag move so the view follows the cursor.
            unit.Rel.ReMain();
        }

        private void DropFile(DragEventArgs e)
        {
            // Takes a single dropped path. A null result loads nothing.
            var path = DragAnalyze.GetOneDropFile(e);
            if (path != null)
            {
                unit.GnL.Start.DropFileRun(path);
            }
        }

        private void DropCube(DragEventArgs e)
        {
            // A cube dropped outside the content area is ignored.
            if (lcl.DropPoint.IsEmpty)
            {
                return;
            }

            var cube = DragAnalyze.ObjChange(e, "srCube") as SrCube;
            if (cube != null)
            {
                unit.CB.Move.CubeMove(cube);
                // Resets the click mode after the move, leaving the drag state.
                lcl.Mode = ClickMode.None;

                unit.Rel.MainReload_LevelCube();
            }
        }
    }
}
