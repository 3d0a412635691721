/*
 * Holds a position, zoom and opacity as fixed-point integers so that all-zero fields mean the
 * default state. X and Y are stored in tenths. Zoom and alpha are stored as thousandths offset by
 * 1000, so a stored 0 reads back as 1.0. The float and percent properties convert on every access,
 * GetCopy duplicates the raw fields, and Plus composes another PosC onto this one.
 */
namespace GeneralR {
    /// <summary>
    /// XとY(10倍精度),拡大,透過度
    /// </summary>
    public class PosC {
        int x = 0;
        int y = 0;
        int z = 0;
        int a = 0;

        /// <summary>
        /// X(10倍精度)
        /// </summary>
        public float X {
            get => x / 10f;
            // The cast truncates toward zero, so setting 1.27 keeps 12, which reads back as 1.2.
            set => x = (int)(value * 10);
        }
        /// <summary>
        /// Y(10倍精度)
        /// </summary>
        public float Y {
            get => y / 10f;
            set => y = (int)(value * 10);
        }

        /// <summary>
        /// 拡大倍率(小数)
        /// </summary>
        public float Zoom {
            get => (z + 1000) / 1000f;
            set => z = (int)(value * 1000 - 1000);
        }

        /// <summary>
        /// 不透明度(小数)
        /// </summary>
        public float Alpha {
            get => (a + 1000) / 1000f;
            set => a = (int)(value * 1000 - 1000);
        }

        /// <summary>
        /// 拡大パーセント
        /// </summary>
        public float ZoomPer {
            get => (z + 1000) / 10f;
            // The percent and fraction views share z: setting 150 stores 500, so Zoom reads 1.5
            // and ZoomPer reads 150.
            set => z = (int)(value * 10 - 1000);
        }

        /// <summary>
        /// 不透明度パーセント
        /// </summary>
        public float AlphaPer {
            get => (a + 1000) / 10f;
            set => a = (int)(value * 10 - 1000);
        }

        /// <summary>
        /// デフォルトか
        /// </summary>
        public bool IsDefault {
            get {
                if (x == 0 && y == 0 && z == 0 && a == 0) return true;

                return false;
            }
        }
        /// <summary>
        /// デフォルトでないか
        /// </summary>
        public bool NotDefault {
            get {
                if (x != 0) return true;
                if (y != 0) return true;
                if (z != 0) return true;
                if (a != 0) return true;

                return false;
            }
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns></returns>
        public PosC GetCopy() {
            PosC poc = new PosC() {
                x = x,
                y = y,
                z = z,
                a = a,
            };

            return poc;
        }

        /// <summary>
        /// 変更点を足し算
        /// </summary>
        /// <param name="dog"></param>
        public void Plus(PosC dog) {
            this.Zoom = this.Zoom * dog.Zoom;
            this.Alpha = this.Alpha * dog.Alpha;
            // Position is scaled by the other zoom and then shifted by its raw tenths: x 10 with
            // other zoom 2 and other x 5 becomes 25, read as 2.5.
            x = (int)(x * dog.Zoom + dog.x);
            y = (int)(y * dog.Zoom + dog.y);
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            if (IsDefault) return "デフォルト";

            // Y is shown negated. The parts appear in the order position, opacity, zoom, each only
            // when its field is non-zero.
            string st1 = (x == 0 && y == 0) ? "" : " 位置:" + string.Format("[{0}, {1}]", X, -Y);
            string st2 = (z == 0) ? "" : " 倍率:" + ZoomPer.ToString();
            string st3 = (a == 0) ? "" : " 透明度:" + AlphaPer.ToString();

            return st1 + st3 + st2;
        }

    }

}
