/*
 * Platform contract for switching the charger and starting, stopping and querying its service.
 */
namespace SmartCharger
{
	public interface IService
	{
		bool isStarted();
		void OnOff(bool on);
		void Start();
		void Stop();
	}
}
