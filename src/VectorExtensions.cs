/// <summary>
/// Turns System.Numerics vectors into Unity Vector2 values, copying X and Y.
/// </summary>
public static class VectorExtensions
{
    public static UnityEngine.Vector2 ToUnityV2(this System.Numerics.Vector2 vector)
    {
        return new UnityEngine.Vector2(vector.X, vector.Y);
    }
}
