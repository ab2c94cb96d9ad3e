// Stand-in for the phone itself: launches the app as Android does, then does what each line says and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Bluetooth;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

public class Phone
{
	public FormsAppCompatActivity Activity { get; }

	public Phone()
	{
		var launcher = Assembly.Load("SmartCharger.Android").GetTypes().First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
		Activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
		// Only OnCreate runs here, with a null saved state as on a fresh launch; Android would go
		// on to call OnStart and OnResume, which this stub never does.
		launcher.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activity, new object[] { null });
	}

	static void Main()
	{
		var phone = new Phone();
		Console.WriteLine(phone.Screen());
		for (string line; (line = Console.ReadLine()) != null;)
			Console.WriteLine(phone.Do(line));
	}

	public string Do(string line)
	{
		var words = (line + " _ _").Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words[0] == "battery")
				Battery.Change(int.Parse(words[1]) / 100.0, Enum.Parse<BatteryState>(words[2]));
			else if (words[0] == "tap" && Activity.Page.FindByName(words[1]) is Button button)
			{
				if (button.IsEnabled)
					((IButtonController)button).SendClicked();
			}
			else if (words[0] == "slide")
			{
				var slider = Activity.Page.FindByName<RangeSlider>("RangeSlider");
				(slider.LowerValue, slider.UpperValue) = (double.Parse(words[1]), double.Parse(words[2]));
			}
			else if (words[0] == "turn")
				Activity.Layout(double.Parse(words[1]), double.Parse(words[2]));
			else
				throw new FormatException();
		}
		catch (Exception e) when (e is FormatException or ArgumentException)
		{
			return "lines: battery <percent> <BatteryState>, tap <button>, slide <start> <stop>, turn <width> <height>";
		}
		return Screen();
	}

	public string Screen() => string.Join("\n", Activity.Page.Descendants().Select<Element, object>(element => element switch
	{
		Label label => label.Text,
		Button button => $"[{button.Text}]" + (button.IsEnabled ? "" : " not enabled"),
		RangeSlider slider => $"Start {slider.LowerValue}, Stop {slider.UpperValue}",
		StackLayout stack when stack.StyleId == "outerStack" => stack.Orientation,
		_ => null
	}).Concat(Activity.Renderers.SelectMany(renderer => renderer.Drawn?.Arcs ?? new()))
		.Append("relay " + BluetoothAdapter.DefaultAdapter.BondedDevices.First().Relay).Where(text => text != null));
}
