/*
 * Provides an in-place random shuffle for lists, using one Random shared by all calls.
 */
using System;
using System.Collections.Generic;

namespace Lorlevex
{
    static class Lists
    {
        private static readonly Random random = new Random();

        //перемешивание на месте (Фишер-Йетс)
        public static void Shuffle<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j is drawn from 0 to i inclusive, so an element may stay where it is.
                int j = random.Next(i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
