namespace GeneralR {
    /// <summary>
    /// 画像部品用のフラグ
    /// </summary>
    public class CipeFlag {
        byte Opac = 255;
        bool Clip;
        bool isBank;
        bool Sopn;
        bool Covr;
        bool Unvs;

        /// <summary>
        /// 不透明度
        /// </summary>
        /// <returns></returns>
        public byte GetOpac() {
            return Opac;
        }
        /// <summary>
        /// クリップするか
        /// </summary>
        /// <returns></returns>
        public bool GetClip() => Clip;
        /// <summary>
        /// 覆い焼きするか
        /// </summary>
        /// <returns></returns>
        public bool GetCovr() => Covr;
        /// <summary>
        /// 反転表示させるか
        /// </summary>
        /// <returns></returns>
        public bool GetUnvs() => Unvs;
        /// <summary>
        /// フォルダが開いた状態か
        /// </summary>
        /// <returns></returns>
        public bool GetSetOpen() => isBank && Sopn;

        /// <summary>
        /// 透過度
        /// </summary>
        /// <param name="op"></param>
        public void SetOpac(byte op) {
            Opac = op;
        }
        /// <summary>
        /// ディレクトリか
        /// </summary>
        /// <param name="b"></param>
        public void SetIsBank(bool b) {
            isBank = b;
        }
        /// <summary>
        /// バラ設定
        /// </summary>
        /// <param name="o"></param>
        /// <param name="v"></param>
        /// <param name="c"></param>
        public void SetParams(byte o, bool v, bool c) {
            SetParams(o, v, c, false);
        }
        /// <summary>
        /// バラ設定
        /// </summary>
        /// <param name="o"></param>
        /// <param name="v"></param>
        /// <param name="c"></param>
        /// <param name="so"></param>
        public void SetParams(byte o, bool v, bool c, bool so) {
            this.Opac = o;
            // The parameter means visible, so it is stored inverted.
            this.Unvs = !v;
            this.Clip = c;
            this.Sopn = so;
        }

        /// <summary>
        /// 数値に変換
        /// </summary>
        /// <returns></returns>
        public byte GetSaveFlag() {
            int a, b, d, e;
            a = Covr ? 1 : 0;
            b = Unvs ? 2 : 0;

            d = Clip ? 128 : 0;
            e = Sopn ? 16 : 0;

            return (byte)(d + e + a + b);
        }
        /// <summary>
        /// 値から変換
        /// </summary>
        /// <param name="flag"></param>
        public void SetLoadFlag(byte flag) {
            // This must use the same bits as GetSaveFlag; other bits are ignored.
            Covr = (flag & 1) > 0;
            Unvs = (flag & 2) > 0;
            Clip = (flag & 128) > 0;
            Sopn = (flag & 16) > 0;
        }
        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="dog"></param>
        public void DataCopy(CipeFlag dog) {
            Opac = dog.Opac;
            Clip = dog.Clip;
            Covr = dog.Covr;
            Unvs = dog.Unvs;
            isBank = dog.isBank;
            Sopn = dog.Sopn;
        }

    }
}
