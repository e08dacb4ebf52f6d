using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace BelleRia.Classes
{
    /// <summary>
    /// Keeps the training session in progress: the exercise being trained, the exercises
    /// completed, and the amplitude and frequency the user saved for the rest of the session.
    /// </summary>
    public class SessionManager
    {
        public static SessionManager instance;

        /// <summary>
        /// Metabolic equivalent of whole-body vibration training; calories burned are
        /// MET x body weight in kg x hours trained.
        /// </summary>
        const double TRAINING_MET = 4.0;
        const int DEFAULT_WEIGHT = 65;

        public bool SessionInProgress { get; private set; }
        public Exercise CurrentExercise { get; private set; }
        public List<Exercise> completedExercises { get; private set; } = new List<Exercise>();

        public bool CustomSettings { get; private set; }
        public int CustomAmplitude { get; private set; }
        public int CustomFrequency { get; private set; }

        /// <summary>Seconds trained in the completed exercises.</summary>
        public int TotalTrainingTime
        {
            get { return completedExercises.Sum(e => e.Duration); }
        }

        public int TotalCalories
        {
            get
            {
                int weight = Preferences.Get("Weight", 0);
                if (weight <= 0)
                    weight = DEFAULT_WEIGHT;
                return (int)Math.Round(TRAINING_MET * weight * TotalTrainingTime / 3600.0);
            }
        }

        public void StartNewSession()
        {
            SessionInProgress = true;
            CurrentExercise = null;
            completedExercises = new List<Exercise>();
            ClearCustomSettings();
        }

        public void StartNewExercise(Exercise exercise)
        {
            CurrentExercise = exercise;
        }

        /// <summary>
        /// Counts the current exercise as completed; the next one becomes current, so that
        /// continuing the session goes on from there.
        /// </summary>
        public void EndCurrentExercise()
        {
            if (CurrentExercise == null)
                return;
            completedExercises.Add(CurrentExercise);
            CurrentExercise = CurrentExercise.NextExercise ?? CurrentExercise;
        }

        public void EndCurrentSession()
        {
            SessionInProgress = false;
        }

        public void ApplyCustomSettings(int amplitude, int frequency)
        {
            CustomSettings = true;
            CustomAmplitude = amplitude;
            CustomFrequency = frequency;
        }

        public void ClearCustomSettings()
        {
            CustomSettings = false;
        }
    }
}
