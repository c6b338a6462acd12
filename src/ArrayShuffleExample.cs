/*
 * On start, shuffles an inspector-set int array and a color array in place, swapping randomly
 * chosen pairs a set number of times each.
 */
using System;
using UnityEngine;

public class ShuffleArrays : MonoBehaviour
{
    public int ShuffleAmountArrayInt = 100;
    public int[] TestArrayInt;
    public int ShuffleAmountArrayColor = 100;
    public Color[] TestArrayColor;

    // Start is called before the first frame update
    void Start()
    {
        ShufflerUtil.ShuffleArray(TestArrayInt, ShuffleAmountArrayInt);
        ShufflerUtil.ShuffleArray(TestArrayColor, ShuffleAmountArrayColor);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

public static class ShufflerUtil
{
    public static void ShuffleArray<T>(T[] array, int shuffles)
    {
        int N = array.Length;

        for (int i = 0; i < shuffles; i++)
        {
            // The int overload of Range excludes its upper bound, so indexes run 0 to N-1; r may
            // equal c, making that swap a no-op.
            int r = UnityEngine.Random.Range(0, N);
            int c = UnityEngine.Random.Range(0, N);

            T temp = array[c];
            array[c] = array[r];
            array[r] = temp;
        }
    }
}
