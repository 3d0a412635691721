/*
 * User control that owns one RunLocker per instance, exposed as CloseBack.
 */
using System.Windows.Forms;


namespace DalnoBex
{
    public class Hoster : UserControl
    {
        public RunLocker CloseBack = new RunLocker();
    }
}
