/*
 * Small independent classes exercising C# syntax: expression-bodied members and indexers,
 * auto-property initializers, null-conditional and null-coalescing operators, tuple returns, out
 * variables and discards, type patterns, local functions, in parameters and a generic type
 * constraint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


//ターナリ演算は四つ以上重ねない
//クラスメイト内の略略は寛容に―クラスの外への発信はきちんと

namespace DalnoBex__Test {
    class ShouRyakuTest {

        private int X { get; set; }//基本
        private int Y { get; }//メソッドの略略とゲッターセッターの略略　基本的には型 名前 式 の形になるのを覚える（最後にセミコ
        private int GetNum() => X * Y;
        private void PlusOne() => X++;
        private int GetX => X * Y;//戻り値がオブジェクトのメソッドは式部分に=を追加する形になる
        private int MyNum {
            get => X;
            set => X = value;
        }//ゲッターセッターの略略　値に入るのは返値の型と同じもの（value
        /// <summary>
        /// The getter scales z by X. The setter ignores the assigned value and stores z / X with
        /// integer division, so with X at 4, this[10] = 0 sets X to 2.
        /// </summary>
        private int this[int z] {
            get => z * X;
            set => X = z / X;
        }//アクセス方法の変更は書けばオーケー
        /// <summary>
        /// A null string counts as length 0, so the result is 0; "abc" with X at 2 gives 6.
        /// </summary>
        private int this[string t] => X * (t?.Length ?? 0); //get限定で一行に納めることに。

        private int Z { get; set; } = 10;//{ get; set; }がある場合初期化子が許可される
        private int B { get; } = 20;//非const値の初期化子を用いると　とても短く初期化子が書ける　　{ get; set; }も初期化子も値型であれば"{}"を消す必要がない

    }

    class RiteraruTest {
        private int a => 268435455;//式形成体プロパに=省略形

        private int x = 10;
        private int y = 20;

        private string GetString => string.Format("{0} and {1}", x, y);
        private string GetString2 => string.Format("{0} and {1}", x, y);

    }

    class NullTest {

        private string text = "text";
        private int x = 1;
        private int y = 2;

        internal int? GetLength(string text) => text?.Length;//ターナリ演算の応用略略　メソッドやプロパティの返値を生成の準備段階でnullにならないか調べてくれる?

        /// <summary>
        /// Unlike GetLength, a null text yields 0 instead of a null int?.
        /// </summary>
        internal int GetLength2(string text) => text?.Length ?? 0;//ターナリ演算の応用略略　メソッドやプロパティの返値や結果が

        internal int AAA()
        {
            // Returns the larger of y and x, and y on a tie; with the fields at 1 and 2 it returns
            // 2.
            return (y >= x) ? y : x;
        }

        internal string BBB()
        {
            return text ?? "";
        }

        internal int CCC()
        {
            return text?.Length ?? 0;
        }

    }
    class DoubleTest {
        /// <summary>
        /// One pass gives both the count and the sum; an empty sequence returns (0, 0).
        /// </summary>
        private static (int cnt, int sum) GetDouble(IEnumerable<int> items) {//タプル構造体による多重返し
            int sum = 0, cnt = 0;
            foreach(int number in items) {
                sum += number;
                cnt++;
            }
            return (cnt, sum);//ここを 変数 ＝ で囲うとまた記法が変わる
        }
       
        private static void Main()
        {
            int[] nums = {1,2,3,4,5};

            var temp = GetDouble(nums);
            // For 1..5 the tuple is (5, 15), so this print and the deconstructed one both show
            // 15/5, and the last one prints 5.
            System.Console.WriteLine($"{temp.sum}/{temp.cnt}");

            (int cnt,int sum) = GetDouble(nums);//これは上に被るが　(int) ＝　の形になる
            System.Console.WriteLine($"{sum}/{cnt}");

            System.Console.WriteLine(GetDouble(nums).cnt.ToString());//戻り値内の要素はその名前を使ってアクセスすることも可能

        }
        static (int, int, int) GETTEST()
        {
            return (1,2,3);//返し方は通常の戻り値とかわらない
        }

    }

    class OutTest {//カーネルなどによく使われる記法　outキーワードはref的な動作をする
        private void Check(object obj)//オブジェクトが文字列かを判断して文字列ならコンソールに出力する
        {
            // A null obj fails the pattern, so str is assigned only for non-null strings.
            if(obj is string str) {//<型> <名前> = <この型の値> はパターンマッチング記法
                Console.WriteLine(str);//is式は常にfalseにならないように　簡単にいうと=自明のため使用できない場所が生じる
            }
        }

        private void IrMethod()//カーネル記法を応用させることでインナーメソッドが書けるように
        {
            int GetPercent(int z)
            {
                return z * 100;
            }
            Console.WriteLine(GetPercent(2));
        }

        private void Main()
        {
            // Both calls get 10 and 20; the second drops the first value through the discard.
            aq(out int one, out int two);              // C# 7.0
            aq(out int _, out int num2);        // C# 7.0
            
        }

        internal static void aq(out int x,out int y)//outキーワードはメソッドから複数の値を返却したい場合に利用されるキーワードです。
        {
            x = 10;
            y = 20;
        }

        private void InputNum(in int x,in int y)
        {
            Console.WriteLine($"{x},{y}");
        }

    }

    class GenenericTest
    {
        /// <summary>
        /// The Control constraint is what lets a.Name be read on T; test discards the returned
        /// name.
        /// </summary>
        private string Change<T>(T a) where T:Control
        {
            return a.Name;
        }
        private void test()
        {
            var b = new Button();
            Change(b);
        }

    }

}
