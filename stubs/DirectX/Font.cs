// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): the Direct3D Font, which here draws
// its text with System.Drawing on the device's back buffer, plus Sprite and the font enums.
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D {
    public enum FontWeight {
        Light = 300,
        Normal = 400,
        Medium = 500,
        Heavy = 900
    }

    public enum CharacterSet {
        Default = 1
    }

    public enum Precision {
        Default = 0,
        String = 1
    }

    public enum FontQuality {
        Default = 0,
        Proof = 2,
        AntiAliased = 4
    }

    public enum PitchAndFamily {
        DefaultPitch = 0
    }

    [Flags]
    public enum DrawTextFormat {
        Left = 0,
        Top = 0,
        Center = 1,
        VerticalCenter = 4,
        WordBreak = 16,
        NoClip = 256
    }

    /// <summary>
    /// Every caller passes null where Direct3D takes a sprite, so the class has no members.
    /// </summary>
    public class Sprite {
    }

    public class Font : IDisposable {
        private readonly Device device;
        private readonly System.Drawing.Font font;

        /// <summary>
        /// height is the text height in pixels. Weight Heavy and above is bold. An empty face
        /// name gives the default sans-serif font. Width, mip levels, character set, precision,
        /// quality and pitch are accepted and not used.
        /// </summary>
        public Font(Device device, int height, int width, FontWeight weight, int mipLevels, bool italic,
                CharacterSet charSet, Precision outputPrecision, FontQuality quality,
                PitchAndFamily pitchFamily, string faceName) {
            this.device = device;
            FontStyle style = FontStyle.Regular;
            if (weight >= FontWeight.Heavy)
                style |= FontStyle.Bold;
            if (italic)
                style |= FontStyle.Italic;
            FontFamily family = string.IsNullOrEmpty(faceName) ? FontFamily.GenericSansSerif : new FontFamily(faceName);
            font = new System.Drawing.Font(family, Math.Max(1, height), style, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Draws text in rect: Center and VerticalCenter align it, WordBreak wraps it at the
        /// rectangle's width, NoClip lets it run outside the rectangle. Returns the text height.
        /// </summary>
        public int DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color) {
            using (StringFormat stringFormat = new StringFormat()) {
                stringFormat.Alignment = (format & DrawTextFormat.Center) != 0 ? StringAlignment.Center : StringAlignment.Near;
                stringFormat.LineAlignment = (format & DrawTextFormat.VerticalCenter) != 0 ? StringAlignment.Center : StringAlignment.Near;
                if ((format & DrawTextFormat.WordBreak) == 0)
                    stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                if ((format & DrawTextFormat.NoClip) != 0)
                    stringFormat.FormatFlags |= StringFormatFlags.NoClip;

                using (Graphics g = Graphics.FromImage(device.BackBuffer))
                using (SolidBrush brush = new SolidBrush(color)) {
                    g.DrawString(text, font, brush, rect, stringFormat);
                    return (int)Math.Ceiling(g.MeasureString(text, font, rect.Width, stringFormat).Height);
                }
            }
        }

        /// <summary>
        /// Draws text with its top-left corner at pos. Returns the text height.
        /// </summary>
        public int DrawText(Sprite sprite, string text, Point pos, Color color) {
            using (Graphics g = Graphics.FromImage(device.BackBuffer))
            using (SolidBrush brush = new SolidBrush(color)) {
                g.DrawString(text, font, brush, pos);
                return (int)Math.Ceiling(g.MeasureString(text, font).Height);
            }
        }

        public void Dispose() {
            font.Dispose();
        }
    }
}
