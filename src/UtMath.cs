/*
 * Static helpers for clamping, random numbers from one shared System.Random, pi and degree
 * constants, and mapping a value from one range to another.
 */
using System;

public class UtMath
{
    private static Random random = new Random();


    public static float range(float value, float min, float max)
    {
        if (value < min) return min;
        if (value > max) return max;
        return value;
    }

    public static double randDouble()
    {
        return random.NextDouble();
    }

    public static int rand(int max)
    {
        // The result is from 0 to max-1, and a negative max throws.
        return random.Next(max);
    }

    public const double M_PI = 3.141592653589793;
    public const float M_PI_F = 3.141592f;
    public const float DEG_TO_RAD_F = 0.017453289f;

    public float map(float val, float smin, float smax, float dmin, float dmax)
    {
        // For example, val 5 in the range 0 to 10 gives 0.5, which maps into 100 to 200 as 150.
        float tmp = (float)(val - smin) / (smax - smin);
        return (float)(dmax - dmin) * tmp + dmin;
    }
}
