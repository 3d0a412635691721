/*
 * Tries multicast delegates, a method group added to itself and a directly invoked event handler.
 */
using System;
using System.Windows.Forms;

namespace DropTray.Test
{
    static class DelegateTest
    {
        public static void DELEGATE()
        {
            int a = 3;
            {
                TestMethod m1 = n => n * 2;
                TestMethod m2 = n => n + 2;
                TestMethod m3 = n => n + 2;
                // m2 becomes the m2+m3 chain and m1 the chain of all three; invoking it runs each
                // and returns the last result, 5 for a of 3.
                m1 += m2 += m3;
                m1(a);
            }
            {
                TestMethod m2 = dele_Child;
                m2 += m2;
            }

            {
                EventHandler e = event_Child;
                // Calling the handler directly sets IceForm.State.Text to "event".
                e(null, EventArgs.Empty);
            }



        }

        static void event_Child(object s, EventArgs e)
        {
            IceForm.State.Text = "event";
        }

        static int dele_Child(int n) => n + n + n;

        delegate int TestMethod(int n);
    }
}
