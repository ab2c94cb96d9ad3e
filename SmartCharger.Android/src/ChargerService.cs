/*
 * Registered as the Xamarin.Forms dependency behind IService, it switches the charger's relay over
 * Bluetooth LE. Start and Stop go through the Android service lifecycle: OnStartCommand subscribes
 * to battery changes and sets the flag isStarted reads, and OnDestroy undoes both. Each switch, by
 * hand through OnOff or from a battery change, connects to the bonded device named SmartCharger
 * and hands a RelayWriter its command, whose callbacks discover services, write it, report on the
 * "BLE" message and close.
 */
using System;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Java.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(SmartCharger.Droid.ChargerService))]

namespace SmartCharger.Droid
{
	// Switches the charger over BLE: by hand, or while the service runs, at the thresholds.
	[Service]
	public class ChargerService : Service, IService
	{
		/// <summary>
		/// Static so that isStarted answers the same on the instance DependencyService creates as
		/// on the one Android runs.
		/// </summary>
		static bool started;

		static Context Context => Android.App.Application.Context;

		public bool isStarted() => started;

		public void Start() => Context.StartService(new Intent(Context, typeof(ChargerService)));

		public void Stop() => Context.StopService(new Intent(Context, typeof(ChargerService)));

		public override IBinder OnBind(Intent intent) => null;

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			Battery.BatteryInfoChanged += Battery_BatteryInfoChanged;
			started = true;
			return StartCommandResult.Sticky;
		}

		public override void OnDestroy()
		{
			Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
			started = false;
		}

		void Battery_BatteryInfoChanged(object sender, BatteryInfoChangedEventArgs e)
		{
			var level = Math.Round(Battery.ChargeLevel * 100);
			// Rounded to whole percent, and Start is checked first: with Start 20 and Stop 80, 20
			// switches on, 80 switches off, and 21 to 79 send nothing.
			if (level <= Preferences.Get("Start", 20))
				OnOff(true);
			else if (level >= Preferences.Get("Stop", 100))
				OnOff(false);
		}

		public void OnOff(bool on)
		{
			// First throws InvalidOperationException when no bonded device has that name.
			var charger = BluetoothAdapter.DefaultAdapter.BondedDevices.First(device => device.Name == "SmartCharger");
			charger.ConnectGatt(Context, false, new RelayWriter { Command = on ? "ON" : "OFF" });
		}

		/// <summary>
		/// The text is both sender and payload, and sending is queued on the main thread.
		/// </summary>
		static void Log(string text) => Device.BeginInvokeOnMainThread(() => MessagingCenter.Send<object, string>(text, "BLE", text));

		class RelayWriter : BluetoothGattCallback
		{
			public string Command;

			public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
			{
				Log("SmartCharger " + newState);
				if (newState == ProfileState.Connected)
					gatt.DiscoverServices();
			}

			public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
			{
				var relay = gatt.GetService(UUID.FromString("0000ffe0-0000-1000-8000-00805f9b34fb")).GetCharacteristic(UUID.FromString("0000ffe1-0000-1000-8000-00805f9b34fb"));
				relay.SetValue(Command);
				gatt.WriteCharacteristic(relay);
			}

			public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
			{
				Log(Command + " " + status);
				// Closed once the write reports, whatever its status, so each command uses a
				// connection of its own.
				gatt.Close();
			}
		}
	}
}
