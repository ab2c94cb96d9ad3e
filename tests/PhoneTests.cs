/*
 * End-to-end tests that drive the app through Phone with text lines and check the printed screen.
 * Battery, Preferences and the service's started flag are static, so each test clears preferences
 * and resets the battery to full, and on dispose stops the service so no state reaches the next
 * test.
 */
using System;
using Android.Graphics;
using SmartCharger;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using Color = Android.Graphics.Color;

public class PhoneTests : IDisposable
{
	public PhoneTests()
	{
		Preferences.Clear();
		Battery.Change(1, BatteryState.Full);
	}

	public void Dispose() => DependencyService.Get<IService>().Stop();

	static string Screen(Phone phone, params string[] lines)
	{
		foreach (var line in lines)
			phone.Do(line);
		return phone.Screen();
	}

	[Theory]
	[InlineData("Charging", "Charging", "[ON] not enabled\n[OFF]\n")]
	[InlineData("Full", "Full", "[ON] not enabled\n[OFF]\n")]
	[InlineData("NotCharging", "Discharging", "[ON]\n[OFF] not enabled\n")]
	[InlineData("NotPresent", "Not Present", "[ON] not enabled\n[OFF] not enabled\n")]
	[InlineData("Unknown", "Unknown", "[ON]\n[OFF]\n")]
	public void GaugeAndButtonsFollowTheBattery(string state, string detail, string buttons)
	{
		// NotCharging is expected to read as Discharging and NotPresent as Not Present.
		var screen = new Phone().Do("battery 29 " + state);
		Assert.Contains(buttons, screen);
		Assert.Contains("29%\n" + detail + "\n", screen);
	}

	[Fact]
	public void PageFollowsTheBatteryOnlyWhileShown()
	{
		var phone = new Phone();
		// While hidden, the 50% change is expected not to reach the gauge, which keeps the 100% of
		// the constructor's full battery.
		phone.Activity.Page.SendDisappearing();
		Assert.Contains("100%", phone.Do("battery 50 Charging"));
		phone.Activity.Page.SendAppearing();
		Assert.Contains("60%", phone.Do("battery 60 Charging"));
	}

	[Fact]
	public void ThresholdsAndTheLastTwoMessagesOutlastANewStart()
	{
		new Phone().Do("slide 30 80");
		foreach (var text in new[] { "one", "two", "" })
			MessagingCenter.Send<object, string>(this, "BLE", text);
		// A new Phone is expected to show the slid thresholds and the two latest non-empty
		// messages, newest first, each after a time.
		Assert.Matches(@"Start 30, Stop 80\n \d\d:\d\d:\d\d two\n \d\d:\d\d:\d\d one\n", new Phone().Screen());
	}

	[Fact]
	public void TurningTheScreenLaysThePageOutSideBySideAndBack()
	{
		var phone = new Phone();
		Assert.StartsWith("Horizontal", phone.Do("turn 800 400"));
		Assert.StartsWith("Vertical", phone.Do("turn 400 800"));
	}

	[Fact]
	public void GaugeDrawsItsArcs()
	{
		var phone = new Phone();
		Screen(phone, "slide 20 80", "battery 25 Discharging");
		// On the 0 to 100 scale, Start 20 gives 20% of 360, the 72-degree black arc; Stop 80 gives
		// the red arc from 288 over the last 72; the 25% charge gives the 90-degree green arc.
		var arcs = new[] { new Arc(0, 72, new Color(0, 0, 0), 10), new Arc(288, 72, new Color(255, 0, 0), 30), new Arc(0, 90, new Color(0, 128, 0), 20) };
		Assert.Equal(arcs, phone.Activity.Renderers[0].Drawn.Arcs);
	}

	[Fact]
	public void OnAndOffSwitchTheChargerByHand()
	{
		var phone = new Phone();
		Assert.Matches(" ON Success\n(.|\n)*relay ON$", Screen(phone, "battery 50 Discharging", "tap btnOn"));
		Assert.EndsWith("relay OFF", Screen(phone, "battery 50 Charging", "tap btnOff"));
	}

	[Fact]
	public void ServiceSwitchesTheChargerByItselfWhileItRuns()
	{
		var phone = new Phone();
		Assert.EndsWith("relay ON", Screen(phone, "tap btnService", "battery 15 Discharging"));
		// A second Phone is expected to show Service STOP while the first one's service still
		// runs.
		Assert.Contains("[Service STOP]", new Phone().Screen());
		Assert.EndsWith("relay OFF", Screen(phone, "slide 20 80", "battery 85 Charging"));
		Assert.Matches(@"\[Service START\](.|\n)*relay OFF$", Screen(phone, "tap btnService", "battery 10 Discharging"));
	}

	[Fact]
	public void ServiceSwitchesAtStartAndAtStopButNotBetween()
	{
		var phone = new Phone();
		// With thresholds 20 and 80, the values 79 and 21 lie between them and leave the relay as
		// it was, while 80 and 20 switch it.
		Assert.EndsWith("relay ON", Screen(phone, "slide 20 80", "battery 50 Discharging", "tap btnOn", "tap btnService", "battery 79 Charging"));
		Assert.EndsWith("relay OFF", Screen(phone, "battery 80 Charging", "battery 21 Discharging"));
		Assert.EndsWith("relay ON", Screen(phone, "battery 20 Discharging"));
	}
}
