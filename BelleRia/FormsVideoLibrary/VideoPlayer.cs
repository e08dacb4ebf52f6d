/*
 * A Forms view that plays a video through its platform renderer. Source, AutoPlay and
 * AreTransportControlsEnabled are bindable inputs. Status, Duration and Position are plain
 * properties that the renderer writes. The constructor starts a 100 ms timer that raises
 * UpdateStatus, and each subscribed renderer answers it by refreshing those three values.
 */
using System;
using Xamarin.Forms;

namespace FormsVideoLibrary
{
    /// <summary>
    /// Plays a video through the platform's renderer, which reports Status, Duration and
    /// Position back each time UpdateStatus fires.
    /// </summary>
    public class VideoPlayer : View, IVideoPlayerController
    {
        public event EventHandler UpdateStatus;

        public VideoPlayer()
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                UpdateStatus?.Invoke(this, EventArgs.Empty);
                // Returning true makes the timer repeat; nothing in this class stops it.
                return true;
            });
        }

        public static readonly BindableProperty AreTransportControlsEnabledProperty =
            BindableProperty.Create(nameof(AreTransportControlsEnabled), typeof(bool), typeof(VideoPlayer), true);

        public bool AreTransportControlsEnabled
        {
            set { SetValue(AreTransportControlsEnabledProperty, value); }
            get { return (bool)GetValue(AreTransportControlsEnabledProperty); }
        }

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        public VideoSource Source
        {
            set { SetValue(SourceProperty, value); }
            get { return (VideoSource)GetValue(SourceProperty); }
        }

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), true);

        public bool AutoPlay
        {
            set { SetValue(AutoPlayProperty, value); }
            get { return (bool)GetValue(AutoPlayProperty); }
        }

        /// <summary>
        /// These are plain properties without change notification, so bindings to them do not
        /// update and pages have to read them.
        /// </summary>
        public VideoStatus Status { get; set; }

        public TimeSpan Duration { get; set; }

        public TimeSpan Position { get; set; }

        public TimeSpan TimeToEnd
        {
            // For example, Duration 90 s and Position 30 s give 60 s. Before the renderer sets
            // Duration, the result can be zero or negative.
            get { return Duration - Position; }
        }
    }
}
