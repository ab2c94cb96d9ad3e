/*
 * Cross-platform view for the circular gauge, holding the values a platform renderer draws.
 * CurrentProgress, StartValue and StopValue are bindable so the gauge's bindings can feed them,
 * and only a change of CurrentProgress invokes the CurrentProgressChanged action, for whoever sets
 * it to react.
 */
using System;
using Xamarin.Forms;

namespace SmartCharger.Views
{
	public class CirclePathView : View
	{
		public static readonly BindableProperty CurrentProgressProperty = BindableProperty.Create(nameof(CurrentProgress), typeof(double), typeof(CirclePathView), 0.0,
			propertyChanged: (bindable, oldValue, newValue) => ((CirclePathView)bindable).CurrentProgressChanged?.Invoke());
		public static readonly BindableProperty StartValueProperty = BindableProperty.Create(nameof(StartValue), typeof(double), typeof(CirclePathView), 0.0);
		public static readonly BindableProperty StopValueProperty = BindableProperty.Create(nameof(StopValue), typeof(double), typeof(CirclePathView), 100.0);

		public Action CurrentProgressChanged { get; set; }

		public double CurrentProgress { get => (double)GetValue(CurrentProgressProperty); set => SetValue(CurrentProgressProperty, value); }
		public double StartValue { get => (double)GetValue(StartValueProperty); set => SetValue(StartValueProperty, value); }
		public double StopValue { get => (double)GetValue(StopValueProperty); set => SetValue(StopValueProperty, value); }
		/// <summary>
		/// MinValue, MaxValue and LineColor are plain properties: they are not bindable and raise
		/// no change.
		/// </summary>
		public double MinValue { get; set; }
		public double MaxValue { get; set; } = 100;
		public Color LineColor { get; set; } = Color.Green;
	}
}
