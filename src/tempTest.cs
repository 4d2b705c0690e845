using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Times 500 in-place shuffles of the numbers 1 to 75.
/// </summary>
public class tempTest : MonoBehaviour
{
    private float time;
    int[] numbers;
    bool done;
    void Start()
    {
        numbers = new[]
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29,
            30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56,
            57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75
        };
        Debug.Log("Start");
        StartCoroutine(ShuffleArray(numbers));
    }

    IEnumerator ShuffleArray<T>(T[] arr)
    {
        // All 500 passes run in a single frame because the coroutine only yields at the end, so
        // they are timed by a stopwatch: Update has added no frame time yet.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        for (int j = 0; j < 500;)
        {
            // Fisher-Yates: r is drawn from 0..i inclusive because integer Random.Range excludes
            // its upper bound.
            for (int i = arr.Length - 1; i > 0; i--)
            {
                int r = UnityEngine.Random.Range(0, i + 1);
                T tmp = arr[i];
                arr[i] = arr[r];
                arr[r] = tmp;
            }

            j++;
            Debug.Log("test " + j);
        }

        done = true;
        time = (float)watch.Elapsed.TotalSeconds;

        Debug.Log("Finish " + time);

        yield return null;
    }

    void Update()
    {
        if (!done)
        {
            time += Time.deltaTime;
        }
    }
}
