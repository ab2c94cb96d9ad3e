/*
 * Page state: the gauge values, two last-action texts and a status message. Setting either
 * last-action text notifies bindings and saves it in Preferences under the property's name, while
 * StatusMessage does neither.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using SmartCharger.ViewModels;

namespace SmartCharger.PageModels
{
	public class RadialGaugePageModel : BindableObject
	{
		string lastAction0;
		string lastAction1;

		public RadialGaugeViewModel RadialGaugeViewModel { get; } = new RadialGaugeViewModel();

		public string LastAction0 { get => lastAction0; set { lastAction0 = value; OnPropertyChanged(); Preferences.Set(nameof(LastAction0), value); } }
		public string LastAction1 { get => lastAction1; set { lastAction1 = value; OnPropertyChanged(); Preferences.Set(nameof(LastAction1), value); } }
		public string StatusMessage { get; set; }
	}
}
