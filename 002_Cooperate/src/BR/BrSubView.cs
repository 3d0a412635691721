/*
 * Sub-view panel that shows the image from a BrDtCollecter and reports a fixed 640 by 480 header
 * size.
 */
using System;
using System.Drawing;
using Cooperate.MyRoot;
using IceDatas;

namespace Cooperate.BR
{
    class BrSubView : RootSubViewPanel
    {
        BrDtCollecter dtc;

        /// <summary>
        /// Accepts only a BrDtCollecter and throws otherwise; it must run before the panel asks for
        /// view data.
        /// </summary>
        internal override void SetData(object obj)
        {
            if (!(obj is BrDtCollecter dt))
            {
                throw new Exception();
            }

            dtc = dt;
        }

        protected override bool GetViewData(out IceImage img, out Size header)
        {
            IceImage image = dtc.GetMine();

            // When there is no image, returns false with a null image and an empty size.
            if (image != null)
            {
                img = image;
                header = new Size(640,480);
                return true;
            }
            
            img = null;
            header = Size.Empty;
            return false;
        }
    }
}
