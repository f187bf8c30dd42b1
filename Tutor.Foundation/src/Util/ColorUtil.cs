/*
 * Extension methods that turn a packed 32-bit value into a WPF Color. Bytes from high to low
 * become alpha, red, green and blue, so 0x80FF0000 gives A=128, R=255, G=0, B=0.
 */
using System.Windows.Media;

namespace Tutor.Foundation.Util {
  public static class ColorUtil {
    public static Color ToColor(this int colorValue) => Color.FromArgb((byte) (((long) colorValue & 4278190080L) >> 24), (byte) (((long) colorValue & 16711680L) >> 16), (byte) (((long) colorValue & 65280L) >> 8), (byte) ((long) colorValue & (long) byte.MaxValue));

    public static Color ToColor(this uint colorValue) => Color.FromArgb((byte) ((colorValue & 4278190080U) >> 24), (byte) (((int) colorValue & 16711680) >> 16), (byte) (((int) colorValue & 65280) >> 8), (byte) ((int) colorValue & (int) byte.MaxValue));
  }
}
