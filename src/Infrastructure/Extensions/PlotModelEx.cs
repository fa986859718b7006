/*
 * Fluent helpers for building an OxyPlot PlotModel: setting its title, adding a legend and adding
 * linear axes. WithTitle, the out overload and the configurator overload return the model for
 * further chaining, while WithLegend and the first WithAxesLinear return the element they created
 * so its own settings can be adjusted next. Every helper except WithTitle adds to the model's
 * Legends or Axes collection, so each call adds another element instead of replacing one.
 */
#nullable disable
using System;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;

namespace LongLine.Infrastructure.Extensions
{
    internal static class PlotModelEx
    {
        public static PlotModel WithTitle(this PlotModel model, string Title)
        {
            model.Title = Title;
            return model;
        }

        public static Legend WithLegend(this PlotModel model,
            LegendPosition position = LegendPosition.LeftTop,
            OxyColor? BackgroundColor = null,
            OxyColor? BorderColor = null,
            double BorderThickness = 0)
        {
            // Background and border default to transparent and thickness to 0, so by default the
            // legend has no visible frame.
            var legend = new Legend
            {
                LegendPosition = position,
                LegendBackground = BackgroundColor ?? OxyColors.Transparent,
                LegendBorder = BorderColor ?? OxyColors.Transparent,
                LegendBorderThickness = BorderThickness
            };
            model.Legends.Add(legend);
            return legend;
        }

        /// <summary>
        /// Returns the new axis instead of the model, which ends a model chain; the out overload
        /// below keeps chaining and still hands back the axis.
        /// </summary>
        public static LinearAxis WithAxesLinear(this PlotModel model,
            AxisPosition Position = AxisPosition.Left,
            string Title = null,
            string Unit = null,
            string key = null)
        {
            // The Key lets series point at this axis through their axis key properties.
            var axis = new LinearAxis
            {
                Title = Title,
                Position = Position,
                Unit = Unit,
                Key = key
            };
            model.Axes.Add(axis);
            return axis;
        }


        public static PlotModel WithAxesLinear(this PlotModel model, out LinearAxis axis,
            AxisPosition Position = AxisPosition.Left,
            string Title = null,
            string Unit = null,
            string key = null)
        {
            axis = new LinearAxis
            {
                Title = Title,
                Position = Position,
                Unit = Unit,
                Key = key
            };
            model.Axes.Add(axis);
            return model;
        }

        public static PlotModel WithAxesLinear(this PlotModel model,
            Action<LinearAxis> Configurator)
        {
            // The configurator runs before the axis is added; a null configurator adds an axis
            // with OxyPlot's defaults.
            var axis = new LinearAxis();
            Configurator?.Invoke(axis);
            model.Axes.Add(axis);
            return model;
        }
    }
}
