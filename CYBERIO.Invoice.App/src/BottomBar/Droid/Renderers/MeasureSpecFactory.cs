/*
 * Packs and unpacks Android measure specs: mode in the top two bits, size below.
 */
using Android.Views;

namespace BottomBar.Droid.Renderers
{
    static class MeasureSpecFactory
    {
        public static int GetSize(int measureSpec)
        {
            int mode = 3 << 30;
            int size = ~mode;
            // Masking clears both mode bits, leaving only the size.
            return measureSpec & size;
        }

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
        {
            return size + (int)mode;
        }
    }
}
