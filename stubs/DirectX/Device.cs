// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): Device, its transforms and render
// states, and the enums and PresentParameters used to create and clear it.
// The back buffer is a System.Drawing bitmap the size of the control's client area; Clear fills
// it, GetBackBuffer and Font.DrawText draw on it, Present copies it to the control. There is no
// 3D rasterising: DrawPrimitives draws nothing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D {
    public enum DeviceType {
        Hardware = 1
    }

    [Flags]
    public enum CreateFlags {
        SoftwareVertexProcessing = 32
    }

    public enum SwapEffect {
        Discard = 1
    }

    [Flags]
    public enum ClearFlags {
        Target = 1,
        ZBuffer = 2
    }

    public class PresentParameters {
        public bool Windowed { get; set; }
        public SwapEffect SwapEffect { get; set; }
    }

    public class Transforms {
        public Matrix World { get; set; } = Matrix.Identity;
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;
    }

    public class RenderStates {
        // Direct3D starts with lighting on.
        public bool Lighting { get; set; } = true;
    }

    public class Device : IDisposable {
        private readonly Control renderWindow;
        private readonly Transforms transform = new Transforms();
        private readonly RenderStates renderState = new RenderStates();
        private Bitmap backBuffer;

        /// <summary>
        /// The adapter, device type, flags and present parameters are accepted and not used:
        /// the stand-in always draws windowed onto renderWindow.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters) {
            if (renderWindow == null)
                throw new ArgumentNullException("renderWindow");
            this.renderWindow = renderWindow;
            ResizeBackBuffer();
        }

        public Transforms Transform {
            get { return transform; }
        }

        public RenderStates RenderState {
            get { return renderState; }
        }

        public VertexFormats VertexFormat { get; set; }

        /// <summary>
        /// The bitmap every drawing call goes to; made on first use if it is missing.
        /// </summary>
        internal Bitmap BackBuffer {
            get {
                if (backBuffer == null)
                    ResizeBackBuffer();
                return backBuffer;
            }
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) {
            ResizeBackBuffer();
            // There is no depth or stencil buffer, so only Target does anything.
            if ((flags & ClearFlags.Target) != 0) {
                using (Graphics g = Graphics.FromImage(backBuffer)) {
                    g.Clear(color);
                }
            }
        }

        public void BeginScene() {
            ResizeBackBuffer();
        }

        public void EndScene() {
        }

        /// <summary>
        /// Copies the back buffer onto the control; does nothing once the control is gone or
        /// before it has a handle.
        /// </summary>
        public void Present() {
            if (backBuffer == null || renderWindow.IsDisposed || !renderWindow.IsHandleCreated)
                return;
            using (Graphics g = renderWindow.CreateGraphics()) {
                g.DrawImage(backBuffer, 0, 0, backBuffer.Width, backBuffer.Height);
            }
        }

        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type) {
            return new Surface(this);
        }

        /// <summary>
        /// Nothing is kept: the stand-in does not draw primitives.
        /// </summary>
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) {
        }

        /// <summary>
        /// Draws nothing: the stand-in has no 3D rasteriser, so the cube is not seen.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) {
        }

        public void Dispose() {
            if (backBuffer != null) {
                backBuffer.Dispose();
                backBuffer = null;
            }
        }

        /// <summary>
        /// Makes a new back buffer when there is none or the client size has changed. A new
        /// buffer starts black.
        /// </summary>
        private void ResizeBackBuffer() {
            Size size = renderWindow.IsDisposed ? Size.Empty : renderWindow.ClientSize;
            int width = Math.Max(1, size.Width);
            int height = Math.Max(1, size.Height);
            if (backBuffer != null && backBuffer.Width == width && backBuffer.Height == height)
                return;

            if (backBuffer != null)
                backBuffer.Dispose();
            backBuffer = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(backBuffer)) {
                g.Clear(Color.Black);
            }
        }
    }
}
