/*
 * Adds context-menu items that time small operations with TimeCheck. TimeCheckTest3 compares
 * reading RGB from a Color with reading it from a fresh three-byte array, a million runs each
 * through Tester.TimeCheckItem. TimeCheckTest2 times Color.Pink access patterns ten million times.
 * TimeCheckTest1 times allocating byte arrays, bitmaps and memory streams, keeping each one in
 * stock.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using DalnoBex;
using System.Drawing;

namespace DropTray.Test
{
    static class TimeCheckTest
    {
        /// <summary>
        /// Every allocation from TimeCheckTest1 is added here and this class never removes any, so
        /// the objects stay reachable and each click adds to memory.
        /// </summary>
        static List<object> stock = new List<object>();

        public static void TimeCheckTest3(ContextMenuStrip cms)
        {



            Action colorRead = () =>
            {
                var nc = Color.Gray;
                var r = nc.R;
                var g = nc.G;
                var b = nc.B;
            };


            // Both byte lambdas build a new array per call; they differ only in var versus an
            // explicit byte[] type.
            Action byteRead = () =>
            {


                var cByte = new byte[] { 128, 128, 128 };
                byte r = cByte[0];
                byte g = cByte[1];
                byte b = cByte[2];


            };


            Action byteRead2 = () =>
            {


                byte[] cByte = new byte[] { 128, 128, 128 };
                byte r = cByte[0];
                byte g = cByte[1];
                byte b = cByte[2];

            };


            cms.Items.Add(Test.Tester.TimeCheckItem("color", 1000000, colorRead));
            cms.Items.Add(Test.Tester.TimeCheckItem("cint", 1000000, byteRead));
            cms.Items.Add(Test.Tester.TimeCheckItem("cint2", 1000000, byteRead2));

        }

        public static void TimeCheckTest2(ContextMenuStrip cms)
        {
            var color = new ToolStripMenuItem("color");
            color.Click += (sender, e) =>
            {
                TimeCheck.Start();
                // Reads the Color.Pink property on every iteration, whereas color2 reads it once
                // into a local.
                for (int i = 0; i < 10000000; i++) System.Drawing.Color.Pink.ToArgb();
                TimeCheck.Result(false);
            };
            cms.Items.Add(color);
            var color2 = new ToolStripMenuItem("color2");
            color2.Click += (sender, e) =>
            {
                TimeCheck.Start();
                var p = System.Drawing.Color.Pink;
                for (int i = 0; i < 10000000; i++) p.ToArgb();
                TimeCheck.Result(false);
            };
            cms.Items.Add(color2);
            var colorint = new ToolStripMenuItem("colorint");
            colorint.Click += (sender, e) =>
            {
                TimeCheck.Start();
                for (int i = 0; i < 10000000; i++)
                {
                    var p = System.Drawing.Color.Pink;
                    var r = p.R;
                    var g = p.G;
                    var bu = p.B;

                }
                TimeCheck.Result(false);
            };
            cms.Items.Add(colorint);



        }



        public static void TimeCheckTest1(ContextMenuStrip cms)
        {
            var bytek = new ToolStripMenuItem("byte");
            bytek.Click += (sender, e) =>
            {
                TimeCheck.Start();
                for (int i = 0; i < 15; i++)
                {
                    var bytes = new byte[4000000];
                    // Each click allocates 15 arrays of 4,000,000 bytes, 60,000,000 bytes in all,
                    // writing 128 to every twelfth byte (333,334 writes per array).
                    for (int j = 0; j < bytes.Length; j++) if ((j % 12) == 0) bytes[j] = 128;
                    stock.Add(bytes);
                }
                TimeCheck.Result(false);
            };
            cms.Items.Add(bytek);

            var imgk = new ToolStripMenuItem("img");
            imgk.Click += (sender, e) =>
            {
                TimeCheck.Start();
                for (int i = 0; i < 15; i++)
                {
                    // Fifteen 1000 by 1000 bitmaps per click, all kept in stock.
                    var bmp = new Bitmap(1000, 1000);
                    stock.Add(bmp);
                }
                TimeCheck.Result(false);
            };
            cms.Items.Add(imgk);

            var memoryItem = new ToolStripMenuItem("memory");
            memoryItem.Click += (sender, e) =>
            {
                TimeCheck.Start();
                for (int i = 0; i < 1000000; i++)
                {
                    var m = new MemoryStream();
                    // One stream in twelve gets 15 bytes written, which is 83,334 of the million.
                    if ((i % 12) == 0) for (int j = 0; j < 15; j++) m.WriteByte((byte)j);
                    stock.Add(m);
                }
                TimeCheck.Result(false);
            };
            cms.Items.Add(memoryItem);

        }
    }
}
