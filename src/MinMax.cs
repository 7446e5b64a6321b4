using System;

/// <summary>
/// A range. Global, because MobAI uses it without the Service namespace.
/// </summary>
[Serializable]
public struct MinMax
{
    public float min;
    public float max;

    public MinMax(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
