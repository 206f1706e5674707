// Stand-in for the CAD program's .NET API (GrxCAD): not the CAD program. Only what src/ calls.
using System;

namespace GrxCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, None = 200 }

    /// <summary>An entity or layer colour: by layer, an index colour or a true colour.</summary>
    [Serializable]
    public sealed class Color
    {
        // Index colours 0 to 7, the ones the plug-in uses, as RGB.
        static readonly int[] Aci = { 0x000000, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF };
        readonly int rgb;

        Color(ColorMethod method, short index, int rgb) { ColorMethod = method; ColorIndex = index; this.rgb = rgb; }

        internal ColorMethod ColorMethod { get; }
        internal short ColorIndex { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public byte Red => (byte)(rgb >> 16);
        public byte Green => (byte)(rgb >> 8);

        internal static Color ByLayer => new Color(ColorMethod.ByLayer, 256, 0);

        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, -1, red << 16 | green << 8 | blue);

        public static Color FromColor(System.Drawing.Color color) => FromRgb(color.R, color.G, color.B);

        public static Color FromColorIndex(ColorMethod method, short index) =>
            new Color(method, index, index >= 0 && index < Aci.Length ? Aci[index] : 0x808080);

        public override bool Equals(object obj) =>
            obj is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.rgb == rgb;

        public override int GetHashCode() => rgb ^ ColorIndex;
    }
}
