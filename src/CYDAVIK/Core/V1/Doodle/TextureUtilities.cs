using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public static class TextureUtilities
    {
        /// <summary>
        /// Replaces the colour target by replacement in the area of width x height pixels (row by
        /// row, bottom row first) that holds (x, y) and is joined to it through its four neighbours.
        /// Any other colour bounds the area.
        /// </summary>
        public static void FloodFill(int x, int y, int width, int height, Color32 target, Color32 replacement, ref Color32[] pixels)
        {
            if (Same(target, replacement))
            {
                return;
            }

            Stack<int> open = new Stack<int>();
            open.Push(y * width + x);
            while (open.Count > 0)
            {
                int i = open.Pop();
                if (!Same(pixels[i], target))
                {
                    continue;
                }
                pixels[i] = replacement;
                int px = i % width;
                int py = i / width;
                if (px > 0) open.Push(i - 1);
                if (px < width - 1) open.Push(i + 1);
                if (py > 0) open.Push(i - width);
                if (py < height - 1) open.Push(i + width);
            }
        }

        static bool Same(Color32 a, Color32 b)
        {
            return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
        }
    }
}
