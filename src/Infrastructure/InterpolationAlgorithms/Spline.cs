/*
 * OxyPlot interpolation algorithm that wraps a CanonicalSpline with adjustable tension. Setting a
 * different Tension rebuilds the inner spline, and both CreateSpline overloads pass their
 * arguments to whichever instance is current.
 */
#nullable disable
using System.Collections.Generic;
using OxyPlot;

namespace LongLine.Infrastructure.InterpolationAlgorithms
{
    public class Spline : IInterpolationAlgorithm
    {
        private CanonicalSpline _Spline = new(1);
        private double _Tension = 1;

        public double Tension
        {
            get => _Tension;
            set
            {
                // An equal value keeps the current spline; otherwise the field and a fresh spline
                // built from it are replaced together, so Tension and the spline stay in step.
                // Both start at 1.
                if(Equals(_Tension, value)) return;
                _Spline = new CanonicalSpline(_Tension = value);
            }
        }

        public List<DataPoint> CreateSpline(List<DataPoint> points, bool IsClosed, double tolerance) =>
            _Spline.CreateSpline(points, IsClosed, tolerance);

        public List<ScreenPoint> CreateSpline(IList<ScreenPoint> points, bool IsClosed, double tolerance) =>
            _Spline.CreateSpline(points, IsClosed, tolerance);

    }
}
