/*
 * Builds the gauge in code: a CirclePathView beneath a centered stack of a large percentage label
 * and a detail label. Every binding is a path on the inherited BindingContext, so that context
 * needs CurrentProgress, StartValue, StopValue and Detail, as RadialGaugeViewModel has; a progress
 * of 29 reads "29%".
 */
using Xamarin.Forms;

namespace SmartCharger.Views
{
	public class RadialGauge : ContentView
	{
		public RadialGauge()
		{
			var circle = new CirclePathView();
			circle.SetBinding(CirclePathView.CurrentProgressProperty, "CurrentProgress");
			circle.SetBinding(CirclePathView.StartValueProperty, "StartValue");
			circle.SetBinding(CirclePathView.StopValueProperty, "StopValue");
			var percentage = new Label { FontSize = 32 };
			percentage.SetBinding(Label.TextProperty, "CurrentProgress", stringFormat: "{0}%");
			var detail = new Label();
			detail.SetBinding(Label.TextProperty, "Detail");

			Content = new Grid { Children = { circle, new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { percentage, detail } } } };
		}
	}
}
