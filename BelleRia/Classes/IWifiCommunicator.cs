/*
 * Contract for a link that reports its connection, stops its communication thread, and takes
 * running, amplitude, frequency and time settings.
 */
namespace BelleRia.Classes
{
    public interface IWifiCommunicator
    {
        bool IsConnected();
        void StopCommunicationThread();
        void SetRunning(bool _running);
        void SetAmplitude(int _amplitude);
        void SetFrequency(int _frequency);
        void SetTime(int _time);
        void SetValues(bool _running, int _amplitude, int _frequency, int _time);
    }
}
