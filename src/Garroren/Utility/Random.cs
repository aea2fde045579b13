using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garroren.Utility {

    public class Random {

        /// <summary>
        /// Range 함수에서 하나의 인스턴스를 유지하게 하기 위해 static으로 생성
        /// </summary>
        private static System.Random rnd = new System.Random();
        private static double uniform(double a = 0, double b = 1)
        {
            return a + (b - a) * rnd.NextDouble();
        }
        /// <summary>
        /// a 이상 b 미만 랜덤 객체 반환
        /// </summary>
        public static int Range(int a, int b)
        {
            // NextDouble is below 1, so the floor yields a to b-1; Range(0, 3) gives 0, 1 or 2.
            return (int)Math.Floor(Range((double)a, (double)b));
        }
        /// <summary>
        /// a 이상 b 이하 랜덤 객체 반환
        /// </summary>
        public static float Range(float a, float b)
        {
            return (float)Range((double)a, (double)b);
        }
        /// <summary>
        /// a 이상 b 이하 랜덤 객체 반환
        /// </summary>
        public static double Range(double a, double b)
        {
            return uniform(a, b);
        }
        /// <summary>
        /// 리스트 항목을 Fisher-Yates Algorithm 기법을 이용하여 섞은 후 반환
        /// </summary>
        public static List<T> Shuffle<T>(List<T> list) {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // k runs over 0..n including n, so an element may stay in place. The list is
                // shuffled in place and returned as the same object.
                int k = Random.rnd.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            return list;
        }

        /// <summary>
        /// 가중치 랜덤 요청
        /// The Exponential Method
        /// </summary>
        public static T Weighted<T>(Dictionary<T, double> map, bool isShuffle = false) where T : struct {
            T selected = new T();

            var lambda = double.MaxValue;
            var k = 0.0;

            if(map != null) {
                var data = new List<T>(map.Keys);
                if (isShuffle) {
                    data = Shuffle<T>(data);
                }
                for (int i = 0; i < data.Count; i++) {
                    // Each key draws an exponential time at a rate equal to its weight, and the
                    // smallest wins, so the chance is weight/total. A weight of 2 beats a weight
                    // of 1 two thirds of the time. A zero weight never wins, and a null or empty
                    // map returns default(T).
                    k = -Math.Log(rnd.NextDouble()) / map[data[i]];
                    if (k < lambda) {
                        lambda = k;
                        selected = data[i];
                    }
                }
            }

            return selected;
        }
    }
}
