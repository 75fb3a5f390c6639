/*
 * Fisher–Yates shuffle in place; the int form of Random.Range excludes its top, so k covers 0 to
 * n.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ShuffleList {
    public static void Shuffle<T>(this IList<T> list) {
        int n = list.Count;
        while(n > 1) {
            n--;
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
