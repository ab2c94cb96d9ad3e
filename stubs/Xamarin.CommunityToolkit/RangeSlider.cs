// Stand-in for Xamarin.CommunityToolkit's RangeSlider, which NuGet does not serve here.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
	public class RangeSlider : View
	{
		public static readonly BindableProperty LowerValueProperty = Create(nameof(LowerValue), slider => slider.LowerValueChanged);
		public static readonly BindableProperty UpperValueProperty = Create(nameof(UpperValue), slider => slider.UpperValueChanged);

		public event EventHandler LowerValueChanged;
		public event EventHandler UpperValueChanged;

		/// <summary>
		/// These three are plain properties here rather than bindable properties as in the toolkit,
		/// so they cannot be bound or styled.
		/// </summary>
		public double MinimumValue { get; set; }
		public double MaximumValue { get; set; } = 1;
		public double StepValue { get; set; }
		public double LowerValue { get => (double)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
		public double UpperValue { get => (double)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }

		static BindableProperty Create(string name, Func<RangeSlider, EventHandler> changed)
		{
			return BindableProperty.Create(name, typeof(double), typeof(RangeSlider), 0.0, BindingMode.TwoWay,
				coerceValue: (bindable, value) => ((RangeSlider)bindable).Coerce((double)value),
				propertyChanged: (bindable, oldValue, newValue) => changed((RangeSlider)bindable)?.Invoke(bindable, EventArgs.Empty));
		}

		double Coerce(double value)
		{
			value = Math.Clamp(value, MinimumValue, MaximumValue);
			return StepValue > 0 ? MinimumValue + Math.Round((value - MinimumValue) / StepValue) * StepValue : value;
		}
	}
}
