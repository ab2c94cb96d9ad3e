/*
 * Bindable gauge state: the current percent, a detail text and the start and stop thresholds, each
 * raising PropertyChanged whenever it is set, even to the same value.
 */
using Xamarin.Forms;

namespace SmartCharger.ViewModels
{
	public class RadialGaugeViewModel : BindableObject
	{
		int currentProgress;
		string detail;
		int startValue;
		int stopValue;

		public int CurrentProgress { get => currentProgress; set { currentProgress = value; OnPropertyChanged(); } }
		public string Detail { get => detail; set { detail = value; OnPropertyChanged(); } }
		public int StartValue { get => startValue; set { startValue = value; OnPropertyChanged(); } }
		public int StopValue { get => stopValue; set { stopValue = value; OnPropertyChanged(); } }
	}
}
