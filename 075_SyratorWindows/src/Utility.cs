/*
 * Extension helpers for WPF code that convert System.Drawing colors to WPF colors and brushes,
 * search the visual and logical trees, and convert WPF colors to and from ColorHSL. RGBtoHSL
 * stores hue, saturation and lightness as 0–255 values in shorts, and HSLtoRGB reads them back by
 * dividing by 256, so a round trip can shift a channel by a few units.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

namespace Syrator.Windows
{
    public static class Utility
    {
        public static System.Windows.Media.Color ConvertColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Creates a new SolidColorBrush on every call and copies alpha as well as the color
        /// channels.
        /// </summary>
        public static System.Windows.Media.Brush ConvertToBrush(this System.Drawing.Color color)
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// Depth-first search: each child is tested before its descendants, and a whole subtree is
        /// searched before the next sibling, so the first match in that order is returned. obj
        /// itself is never tested, and null means no descendant matched.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;

                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        /// <summary>
        /// Starts at child.Parent rather than at child, so a Window passed in is not returned as
        /// its own top parent; returns null when no Window ancestor exists in the logical tree.
        /// </summary>
        public static Window GetTopParent(FrameworkElement child)
        {
            DependencyObject parent = child.Parent;

            while (parent != null && !(parent is Window))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }

            return parent as Window;
        }

        public static ColorHSL RGBtoHSL(this System.Windows.Media.Color colorRGB)
        {
            // Channels are divided by 256, so 255 becomes about 0.996 and max never reaches 1,
            // which keeps 2 - max - min above zero.
            float r = (float)colorRGB.R / 256;
            float g = (float)colorRGB.G / 256;
            float b = (float)colorRGB.B / 256;
            float h;
            float s;
            float l;
            ColorHSL colorHSL = new ColorHSL();
            // get the max and min RGB values
            float max = Math.Max(r, Math.Max(g, b));
            float min = Math.Min(r, Math.Min(g, b));
            // if max and min are the same, it's black, white, or grey, so there's no hue
            // and no saturation (it has a saturation of 0), so there's only luminance
            if (r == g && r == b)
            {
                // normalize
                h = 0;
                s = 0;
                l = r;
            }
            // but if we got here then it means that it isn't black, white, or grey...
            else
            {
                // lightness is the average of max and min
                l = (min + max) / 2;
                // now we need to get saturation
                // logic for getting saturation
                if (l < 0.5)
                {
                    s = ((max - min) / (max + min));
                }
                else
                {
                    s = ((max - min) / (2.0f - max - min));
                }
                // now we need hue, using standardized equations
                if (r == max)
                {
                    // In this branch max is greater than min, so the divisions are defined; h
                    // comes out in sector units from -1 to 5, then is divided by 6 and wrapped
                    // into 0..1.
                    h = ((g - b) / (max - min));
                }
                else if (g == max)
                {
                    h = (2f + (b - r) / (max - min));
                }
                else
                {
                    h = (4f + (r - g) / (max - min));
                }
                // normalize-ish
                h = h / 6;
                if (h < 0)
                {
                    h += 1;
                }
            }
            // Example, pure red (255,0,0): r is 0.996, l is 0.498, s is 1 and h is 0, which gives
            // H 0, S 255 and L 127 after truncation.
            colorHSL.H = (short)(h * 255);
            colorHSL.L = (short)(l * 255);
            colorHSL.S = (short)(s * 255);
            return colorHSL;
        }

        public static System.Windows.Media.Color HSLtoRGB(this ColorHSL colorHSL)
        {
            double r, g, b;
            double h = (double)colorHSL.H / 256;
            double s = (double)colorHSL.S / 256;
            double l = (double)colorHSL.L / 256;

            if (s == 0)
            {
                // no saturation, use L, because there's no hue!
                r = g = b = l;
            }

            else
            {
                // we need this LARGE mess to get rgb from hsl
                double temp1, temp2;
                if (l < 0.5)
                {
                    temp2 = l * (1 + s);
                }
                else
                {
                    temp2 = l + s - (l * s);
                }
                // temp2 and temp1 are the highest and lowest channel values. Each channel follows
                // the same ramp over its shifted hue: it rises from temp1 to temp2 over the first
                // sixth, holds at temp2 until one half, falls back until two thirds, and stays at
                // temp1 after that.
                temp1 = 2.0 * l - temp2;
                double tempr, tempg, tempb;
                // Red reads the hue shifted up by one third and blue reads it shifted down by one
                // third, each wrapped back into 0..1.
                tempr = h + 1.0 / 3.0;
                if (tempr > 1)
                {
                    tempr--;
                }
                tempg = h;
                tempb = h - 1.0 / 3.0;
                if (tempb < 0)
                {
                    tempb++;
                }

                // red
                if (tempr < 1.0 / 6.0)
                {
                    r = temp1 + (temp2 - temp1) * 6.0 * tempr;
                }
                else if (tempr < 0.5)
                {
                    r = temp2;
                }
                else if (tempr < 2.0 / 3.0)
                {
                    r = temp1 + (temp2 - temp1) * ((2.0 / 3.0) - tempr) * 6.0;
                }
                else
                {
                    r = temp1;
                }

                // green
                if (tempg < 1.0 / 6.0)
                {
                    g = temp1 + (temp2 - temp1) * 6.0 * tempg;
                }
                else if (tempg < 0.5)
                {
                    g = temp2;
                }
                else if (tempg < 2.0 / 3.0)
                {
                    g = temp1 + (temp2 - temp1) * ((2.0 / 3.0) - tempg) * 6.0;
                }
                else
                {
                    g = temp1;
                }

                // blue
                if (tempb < 1.0 / 6.0)
                {
                    b = temp1 + (temp2 - temp1) * 6.0 * tempb;
                }
                else if (tempb < 0.5)
                {
                    b = temp2;
                }
                else if (tempb < 2.0 / 3.0)
                {
                    b = temp1 + (temp2 - temp1) * ((2.0 / 3.0) - tempb) * 6.0;
                }
                else
                {
                    b = temp1;
                }

            }

            // Example, H 0, S 255, L 127: temp2 is about 0.990 and temp1 about 0.002, which gives
            // (253,0,0) after Convert.ToByte rounds to the nearest byte.
            return System.Windows.Media.Color.FromRgb(Convert.ToByte(Math.Min(r * 255, 255)), Convert.ToByte(Math.Min(g * 255, 255)), Convert.ToByte(Math.Min(b * 255, 255)));
        }
    }
}
