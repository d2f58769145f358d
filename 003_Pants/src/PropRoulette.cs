using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PropRoulette
{
    private static float RandomValue
    {
        get
        {
            return UnityEngine.Random.value;
        }
    }

    public static int Spin(int[] entries)
    {
        int result = 0;
        int total = 0;
        int len = entries.Length;
        for (int i = 0; i < len; i++)
        {
            total += entries[i];
        }

        int runningSum = 0;        
        float magicNumber = RandomValue * total;

        for (int i = 0; i < len; i++)
        {
            runningSum += entries[i];
            if (runningSum >= magicNumber)
            {
                result = i;
                break;
            }
        }

        return result;
    }
    
    public static int Spin(float[] entries)
    {
        int result = 0;
        float total = 0;
        int len = entries.Length;
        for (int i = 0; i < len; i++)
        {
            total += entries[i];
        }
        
        float runningSum = 0;        
        float magicNumber = (RandomValue) * total;
        
        for (int i = 0; i < len; i++)
        {
            runningSum += entries[i];
            if (runningSum >= magicNumber)
            {
                result = i;
                break;
            }
        }

        return result;
    }

    public static int Spin(List<float> entries)
    {
        int result = 0;
        float total = 0;
        int len = entries.Count;
        for (int i = 0; i < len; i++)
        {
            total += entries[i];
        }
        
        float runningSum = 0;        
        float magicNumber = (RandomValue) * total;
        
        for (int i = 0; i < len; i++)
        {
            runningSum += entries[i];
            if (runningSum >= magicNumber)
            {
                result = i;
                break;
            }
        }
        
        return result;
    }
}
