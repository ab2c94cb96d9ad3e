// Stand-in for the phone's Android runtime, only what the Android head calls; under Android.Bluetooth, the charger.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Util;

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}

namespace Android.OS
{
	public class Bundle { }

	public interface IBinder { }
}

namespace Android.Content
{
	public class Context
	{
		static readonly Dictionary<Type, Service> services = new();

		/// <summary>
		/// Creates the service on first start and calls OnStartCommand at once, with startId always
		/// 1; Android starts services asynchronously and counts start ids.
		/// </summary>
		public void StartService(Intent service)
		{
			if (!services.TryGetValue(service.Type, out var running))
				services[service.Type] = running = (Service)Activator.CreateInstance(service.Type);
			running.OnStartCommand(service, 0, 1);
		}

		public void StopService(Intent service)
		{
			if (services.Remove(service.Type, out var running))
				running.OnDestroy();
		}
	}

	public record Intent(Context Context, Type Type);
}

namespace Android.App
{
	public class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
	}

	public class ServiceAttribute : Attribute { }

	public enum StartCommandResult { Sticky = 1 }

	public enum StartCommandFlags { }

	public class Activity : Context
	{
		protected virtual void OnCreate(Bundle savedInstanceState) { }
	}

	public abstract class Service : Context
	{
		public abstract StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId);

		public virtual void OnDestroy() { }

		public abstract IBinder OnBind(Intent intent);
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}
}

namespace Android.Graphics
{
	public record struct Color(int R, int G, int B);

	public class Paint
	{
		public enum Style { Stroke }

		public Color Color { get; set; }
		public float StrokeWidth { get; set; }

		public void SetStyle(Style style) { }
	}

	public record Arc(float StartAngle, float SweepAngle, Color Color, float StrokeWidth);

	public record Canvas(int Width, int Height)
	{
		public List<Arc> Arcs { get; } = new();

		public void DrawArc(float left, float top, float right, float bottom, float startAngle, float sweepAngle, bool useCenter, Paint paint)
		{
			Arcs.Add(new Arc(startAngle, sweepAngle, paint.Color, paint.StrokeWidth));
		}
	}
}

namespace Java.Util
{
	public record UUID(string Name)
	{
		public static UUID FromString(string name) => new(name);
	}
}

namespace Android.Bluetooth
{
	public enum GattStatus { Success = 0 }

	public enum ProfileState { Connected = 2 }

	public class BluetoothAdapter
	{
		public static BluetoothAdapter DefaultAdapter { get; } = new();

		/// <summary>
		/// Always exactly one bonded device, named SmartCharger, whose Relay keeps the last value
		/// written; Android lists the devices actually paired.
		/// </summary>
		public ICollection<BluetoothDevice> BondedDevices { get; } = new[] { new BluetoothDevice() };
	}

	public class BluetoothDevice
	{
		public string Name => "SmartCharger";
		public string Relay { get; internal set; } = "OFF";

		/// <summary>
		/// Reports Connected to the callback synchronously before returning and never fails;
		/// Android connects asynchronously and calls back on another thread.
		/// </summary>
		public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
		{
			var gatt = new BluetoothGatt(this, callback);
			callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Connected);
			return gatt;
		}
	}

	public record BluetoothGatt(BluetoothDevice Device, BluetoothGattCallback Callback)
	{
		public void DiscoverServices() => Callback.OnServicesDiscovered(this, GattStatus.Success);

		public BluetoothGattService GetService(UUID uuid) => uuid.Name == "0000ffe0-0000-1000-8000-00805f9b34fb" ? new BluetoothGattService() : null;

		public void WriteCharacteristic(BluetoothGattCharacteristic characteristic)
		{
			Device.Relay = characteristic.Value;
			Callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success);
		}

		public void Close() { }
	}

	public class BluetoothGattService
	{
		public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => uuid.Name == "0000ffe1-0000-1000-8000-00805f9b34fb" ? new BluetoothGattCharacteristic() : null;
	}

	public class BluetoothGattCharacteristic
	{
		internal string Value;

		public void SetValue(string value) => Value = value;
	}

	public abstract class BluetoothGattCallback
	{
		public abstract void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState);

		public abstract void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status);

		public abstract void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status);
	}
}
