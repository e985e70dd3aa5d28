// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): VertexBuffer, the GraphicsStream
// that Lock returns, CustomVertex and the vertex enums. The buffer keeps the vertices written to
// it; nothing draws them (Device.DrawPrimitives draws nothing).
using System;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX.Direct3D {
    public enum Usage {
        None = 0
    }

    [Flags]
    public enum VertexFormats {
        Position = 2,
        Normal = 16,
        Diffuse = 64,
        PositionNormal = Position | Normal
    }

    public enum Pool {
        Managed = 1
    }

    [Flags]
    public enum LockFlags {
        None = 0
    }

    public enum PrimitiveType {
        TriangleFan = 6
    }

    public static class CustomVertex {
        public struct PositionColored {
            public float X;
            public float Y;
            public float Z;
            public int Color;
        }

        public struct PositionNormalColored {
            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public int Color;

            public PositionNormalColored(float xvalue, float yvalue, float zvalue, float nxvalue, float nyvalue, float nzvalue, int c) {
                X = xvalue;
                Y = yvalue;
                Z = zvalue;
                Nx = nxvalue;
                Ny = nyvalue;
                Nz = nzvalue;
                Color = c;
            }
        }
    }

    public class VertexBuffer {
        private readonly object[] vertices;
        private readonly int vertexSize;

        /// <summary>
        /// Holds numVerts vertices of vertexType. Device, usage, format and pool are accepted and
        /// not used.
        /// </summary>
        public VertexBuffer(Type vertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) {
            vertices = new object[numVerts];
            vertexSize = Marshal.SizeOf(vertexType);
        }

        /// <summary>
        /// Writes start at offsetToLock (in bytes, as in Direct3D). sizeToLock is not checked:
        /// writing past the last vertex throws.
        /// </summary>
        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags) {
            return new GraphicsStream(vertices, offsetToLock / vertexSize);
        }

        public void Unlock() {
        }
    }

    /// <summary>
    /// The locked part of a vertex buffer; each Write stores one vertex and moves on to the next.
    /// </summary>
    public class GraphicsStream {
        private readonly object[] vertices;
        private int position;

        internal GraphicsStream(object[] vertices, int position) {
            this.vertices = vertices;
            this.position = position;
        }

        public void Write(object value) {
            vertices[position] = value;
            position++;
        }
    }
}
