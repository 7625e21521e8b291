// Stand-in for Microcharts (+ Microcharts.Forms, SkiaSharp.Views.Forms): charts hold their entries; nothing is drawn.
using System.Collections.Generic;
using SkiaSharp;
using Xamarin.Forms;

namespace Microcharts
{
	public class Entry
	{
		public Entry(float value) { Value = value; }
		public float Value { get; }
		public string Label { get; set; }
		public string ValueLabel { get; set; }
		public SKColor Color { get; set; } = SKColors.Black;
	}

	public abstract class Chart
	{
		public IEnumerable<Entry> Entries { get; set; }
		public float LabelTextSize { get; set; } = 16;
	}

	public class DonutChart : Chart { }

	public class BarChart : Chart { }

	public class RadarChart : Chart { }
}

namespace Microcharts.Forms
{
	/// <summary>
	/// Unlike Microcharts.Forms, where ChartView derives from SKCanvasView, this one derives from
	/// View, so nothing is drawn.
	/// </summary>
	public class ChartView : View
	{
		public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

		public Chart Chart { get => (Chart)GetValue(ChartProperty); set => SetValue(ChartProperty, value); }
	}
}

// Namespaces the app imports without using anything from them.
namespace SkiaSharp.Views.Forms { class Unused { } }
