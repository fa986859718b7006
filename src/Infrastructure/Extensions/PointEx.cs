/*
 * Point helpers that give the distance from the origin, so (3, 4) gives 5, and deconstruct a point
 * into (x, y).
 */
using System;
using System.Windows;


namespace LongLine.Infrastructure.Extensions
{
    internal static class PointEx
    {
        public static double GetRadius(this Point p) => Math.Sqrt(p.X * p.X + p.Y * p.Y);

        public static void Deconstruct(this Point p, out double x, out double y) => (x, y) = (p.X, p.Y);
    }
}
