// Stand-in for the Unity engine (UnityEngine): Random, an own seeded xorshift128 generator with a savable state. Not the real engine.
using System;

namespace UnityEngine;

public static class Random
{
    [Serializable]
    public struct State
    {
        [SerializeField] internal uint s0, s1, s2, s3;

        public override bool Equals(object obj) => obj is State o && o.s0 == s0 && o.s1 == s1 && o.s2 == s2 && o.s3 == s3;

        // The same in every run.
        public override int GetHashCode() => unchecked((int)(((s0 * 31 + s1) * 31 + s2) * 31 + s3));
    }

    static State s;

    static Random() => InitState(Environment.TickCount);

    public static State state { get => s; set => s = value; }

    public static void InitState(int seed)
    {
        s.s0 = (uint)seed;
        s.s1 = s.s0 * 1812433253u + 1;
        s.s2 = s.s1 * 1812433253u + 1;
        s.s3 = s.s2 * 1812433253u + 1;
    }

    static uint Next()
    {
        uint t = s.s0 ^ (s.s0 << 11);
        s.s0 = s.s1;
        s.s1 = s.s2;
        s.s2 = s.s3;
        s.s3 = s.s3 ^ (s.s3 >> 19) ^ t ^ (t >> 8);
        return s.s3;
    }

    /// <summary>In [0, 1].</summary>
    public static float value => (Next() & 0x7FFFFF) / 8388607f;

    public static int Range(int minInclusive, int maxExclusive)
    {
        if (minInclusive == maxExclusive) return minInclusive;
        if (maxExclusive > minInclusive) return (int)(minInclusive + Next() % (uint)((long)maxExclusive - minInclusive));
        return (int)(minInclusive - Next() % (uint)((long)minInclusive - maxExclusive));
    }

    /// <summary>Both ends inclusive.</summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
}
