/*
 * Plays short audio clips through one shared player, but only while a music setting stored in the
 * application properties is on. Each named helper picks a clip file and either plays it once or
 * loops it; both paths load into the same player, so starting any clip replaces the one playing.
 * The setting is read on every play call, and the first read stores true when no value exists yet.
 */
using Plugin.SimpleAudioPlayer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DravaNia.Models
{
    public class SoundManager
    {
        /// <summary>
        /// One player per instance, so StopSound and CheckIfSoundPlaying act on whichever clip was
        /// loaded last.
        /// </summary>
        ISimpleAudioPlayer Sound;
        public SoundManager()
        {
            Sound = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
        }
        public void PlaySoundIfMusicEnabled(string AudioFileName)
        {
            // When the setting is off nothing is loaded, so a clip already playing keeps playing.
            if (CheckAudioEnabled()==true)
            {
                Sound.Load(AudioFileName);
                Sound.Loop = false;
                Sound.Play();
            }

        }

        public void StopSound()
        {
                Sound.Stop();
        }
        public bool CheckIfSoundPlaying()
        {
         return   Sound.IsPlaying;
        }

        /// <summary>
        /// Plays until StopSound or the next sound.
        /// </summary>
        public void PlaySoundOnLoop(string AudioFileName)
        {
            if (CheckAudioEnabled() == true)
            {
                Sound.Load(AudioFileName);
                Sound.Loop = true;
                Sound.Play();
            }

        }

        public void EnableOrDisableSound(bool val)
        {
            // Written under the same key that CheckAudioEnabled reads, so the next play call sees
            // the change.
            Application.Current.Properties["MusicStatus"] = val;
        }

        public bool CheckAudioEnabled()
        {
            // The stored value goes through Convert.ToBoolean before it is returned.
            if (Application.Current.Properties.ContainsKey("MusicStatus"))
            {
                return Convert.ToBoolean(Application.Current.Properties["MusicStatus"]);
            }
            else
            {
                // Storing true first means the recursive call finds the key and returns true after
                // one extra step.
                EnableOrDisableSound(true);
                return CheckAudioEnabled();
            }
        }

        /// <summary>
        /// These methods are marked async but await nothing, so they run synchronously and return
        /// an already completed task.
        /// </summary>
        public async Task PlaySoundForCorrectAns() { PlaySoundIfMusicEnabled("correctanswerfinal.wav"); }
        public async Task PlaySoundForWrongAns() { PlaySoundIfMusicEnabled("wronganswer.wav"); }


        public async Task PlaySoundForLiveQuizWinnerAns() { PlaySoundIfMusicEnabled("livequizresultwinner.wav"); }
        public async Task PlaySoundForLiveQuizLoserAns() { PlaySoundIfMusicEnabled("livequizresultlooser.wav"); }

        public async Task PlaySoundForLiveUserConnected() { PlaySoundIfMusicEnabled("liveuserconnected.wav"); }
        public async Task PlaySoundForNextQuestion() { PlaySoundIfMusicEnabled("nextquestion.wav"); }  
        public async Task PlaySoundForQuizLastFiveSeconds() { PlaySoundIfMusicEnabled("quizlastfiveseconds.wav"); }

        public async Task PlaySoundForSpinWheel() { PlaySoundIfMusicEnabled("spin.wav"); }
        public async Task PlaySoundForSpinWheelResultPopUp() { PlaySoundIfMusicEnabled("spinresultpopup.wav"); }
        public async Task PlaySoundForNoLiveUserFound() { PlaySoundIfMusicEnabled("noliveuserfound.wav"); }

        /// <summary>
        /// Looped clips keep playing until StopSound or another clip is loaded.
        /// </summary>
        public async Task PlaySoundForSearchingForLiveUser() { PlaySoundOnLoop("liveusersearchloop.wav"); }
        public async Task PlaySoundForCountdownBeforeStartingLiveQuiz() { PlaySoundOnLoop("countdownbeforestartinglive.wav"); }   


    }
}
