/*
 * Holds a floor byte array and a bool array of opens, both starting with one element. SetNewFloor
 * builds a new opens array of the floor's length with only index 0 true, so f needs at least one
 * element. SetNewAll stores both arrays with no length check, and the getters return these same
 * arrays, not copies.
 */
using System;
using System.Windows.Forms;

namespace Cooperate.SR
{
    class SrFloorData
    {
        internal void SetNewFloor(byte[] f)
        {
            if (f == null) { throw new Exception(); }
            this.floor = f;
            //フロアのサイズが決まった時点に初期化
            this.opens = new bool[floor.Length];
            opens[0] = true;
        }
        internal void SetNewAll(byte[] f,bool[] o)
        {
            if (f == null || o== null) { throw new Exception(); }
            this.floor = f;
            this.opens = o;
        }
        internal byte[] GetFloor()
        {
            return floor;
        }
        internal bool[] GetOpens()
        {
            return opens;
        }
        internal void GetDatas(out byte[] f,out bool[] o)
        {
            f = floor;
            o = opens;
        }

        //床使用の選択を行うために読み込んだデータの読み込み
        private byte[] floor = new byte[1];
        private bool[] opens = new bool[1];
    }
}
