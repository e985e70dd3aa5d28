// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): Surface, as returned by
// Device.GetBackBuffer; GetGraphics draws on the device's back-buffer bitmap.
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D {
    public enum BackBufferType {
        Mono = 0
    }

    public class Surface : IDisposable {
        private readonly Device device;

        internal Surface(Device device) {
            this.device = device;
        }

        /// <summary>
        /// A Graphics on the back buffer; the caller disposes it.
        /// </summary>
        public Graphics GetGraphics() {
            return Graphics.FromImage(device.BackBuffer);
        }

        /// <summary>
        /// Nothing to release: the bitmap belongs to the device.
        /// </summary>
        public void Dispose() {
        }
    }
}
