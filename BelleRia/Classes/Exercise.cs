using System.IO;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BelleRia.Classes
{
    /// <summary>
    /// One exercise from TrainingData/golf_movement_list.json. Its title comes from the
    /// vid-Number-title string, and its thumbnail is the drawable named like its video file
    /// for the stored sex.
    /// </summary>
    public class Exercise
    {
        public int Number { get; set; }
        public string Protocol { get; set; }
        public string FileNameMale { get; set; }
        public string FileNameFemale { get; set; }
        /// <summary>Seconds the machine runs for this exercise.</summary>
        public int Duration { get; set; }
        /// <summary>"low" or "high".</summary>
        public string Amplitude { get; set; }
        /// <summary>Vibration frequency in hertz.</summary>
        public int Frequency { get; set; }

        [JsonIgnore]
        public string Movement { get; private set; }
        [JsonIgnore]
        public string Thumbnail { get; private set; }
        [JsonIgnore]
        public Exercise NextExercise { get; private set; }

        public void Initialize()
        {
            Movement = Properties.Resources.ResourceManager.GetString("vid-" + Number + "-title", Properties.Resources.Culture);
            string fileName = Preferences.Get("Sex", 0) == 1 ? FileNameFemale : FileNameMale;
            Thumbnail = Path.GetFileNameWithoutExtension(fileName) + ".png";
        }

        public void SetNextExercise(Exercise next)
        {
            NextExercise = next;
        }

        public void SetLocked(bool locked)
        {
            if (locked)
                Thumbnail = "thumbnail_locked.png";
            else
                Initialize();
        }
    }
}
