/*
 * Shows the battery gauge page, bound to a fresh page model, at startup.
 */
using Xamarin.Forms;
using SmartCharger.PageModels;
using SmartCharger.Pages;

namespace SmartCharger
{
	public class App : Application
	{
		public App()
		{
			MainPage = new RadialGaugePage { BindingContext = new RadialGaugePageModel() };
		}
	}
}
