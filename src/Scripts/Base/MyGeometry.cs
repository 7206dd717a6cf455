/*
 * XZ-plane distances that ignore Y. The Vector3 overloads pass x and z to the float overload, and
 * PosDistanceXZ takes the square root of that.
 */
using UnityEngine;

/// <summary>
/// 平面几何计算 (XZ平面)
/// </summary>
public static class MyGeometry
{
    /// <summary>XZ平面上两点的距离</summary>
    public static float PosDistanceXZ(Vector3 Pos1, Vector3 Pos2)
    {
        return Mathf.Sqrt(PosDistance2XZ(Pos1, Pos2));
    }

    /// <summary>XZ平面上两点距离的平方</summary>
    public static float PosDistance2XZ(Vector3 Pos1, Vector3 Pos2)
    {
        return PosDistance2XZ(Pos1.x, Pos1.z, Pos2.x, Pos2.z);
    }

    /// <summary>两点(X,Z)距离的平方</summary>
    public static float PosDistance2XZ(float X1, float Z1, float X2, float Z2)
    {
        // Example: (0,0) to (3,4) gives 9 + 16 = 25.
        float DX = X1 - X2;
        float DZ = Z1 - Z2;
        return DX * DX + DZ * DZ;
    }
}
