using System.Linq;

public class Utility
{
    /// <summary>
    /// A random element of values that is not among excluded.
    /// </summary>
    public static T Range<T>(T[] values, T[] excluded)
    {
        T[] allowed = values.Where(x => !excluded.Contains(x)).ToArray();
        return allowed[UnityEngine.Random.Range(0, allowed.Length)];
    }
}
