// Stand-in for Xamarin.Essentials' platform part, the phone's battery and storage: the NuGet build throws here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
	public enum BatteryState { Unknown, Charging, Discharging, Full, NotCharging, NotPresent }

	public class BatteryInfoChangedEventArgs : EventArgs { }

	public static class Battery
	{
		/// <summary>
		/// Starts full instead of reading a device.
		/// </summary>
		public static double ChargeLevel { get; private set; } = 1;
		public static BatteryState State { get; private set; } = BatteryState.Full;
		public static event EventHandler<BatteryInfoChangedEventArgs> BatteryInfoChanged;

		public static void Change(double chargeLevel, BatteryState state)
		{
			(ChargeLevel, State) = (chargeLevel, state);
			BatteryInfoChanged?.Invoke(null, new BatteryInfoChangedEventArgs());
		}
	}

	public static class Preferences
	{
		/// <summary>
		/// Kept as key=value lines in a file beside the program rather than Android's shared
		/// preferences.
		/// </summary>
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "preferences");
		static readonly Dictionary<string, string> values =
			File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new();

		public static string Get(string key, string defaultValue) => values.GetValueOrDefault(key, defaultValue);
		public static int Get(string key, int defaultValue) => int.Parse(Get(key, defaultValue.ToString()));
		public static void Set(string key, int value) => Set(key, value.ToString());

		public static void Set(string key, string value)
		{
			values[key] = value;
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		public static void Clear()
		{
			values.Clear();
			File.Delete(file);
		}
	}
}
