// Stand-in for Managed DirectX (Microsoft.DirectX): the Vector3 struct, only as much as
// Matrix.LookAtLH needs (the vector arithmetic itself is in Matrix.cs).

namespace Microsoft.DirectX {
    public struct Vector3 {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float valueX, float valueY, float valueZ) {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }
    }
}
