/*
 * Wraps XNA audio for the game as one shared instance: a looping title song played through
 * MediaPlayer, and sound-bank cues for game events. Two flags gate playback: Music controls the
 * song and SoundFX controls the cues, while iIsPlaying records whether the song has been started,
 * so it is not restarted. Cues that may need to end early are kept in fields so a matching Stop
 * method can cut them off; the rest are fired through PlayCue and cannot be stopped afterwards.
 * The game-over tune pauses the title song, and its stop method resumes it.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using SolveLin.Services;

namespace RubbleTrouble.Audio
{
    public class AudioPlayer
    {
        /// <summary>
        /// Single shared instance, created lazily by GetInstance on first use.
        /// </summary>
        private static AudioPlayer sAudioPlayer = null;

        //Songs
        Song iTitleSong = null;

        //Sounds
        Cue iScoreCue = null;
        Cue iClockTickCue = null;
        Cue iGameOverCue = null;
        Cue iCompleteCue = null;
        Cue iMysteryCue = null;

        bool iSoundFX = true;
        bool iMusic = true;
        /// <summary>
        /// True while the title song has been started or resumed and not since stopped or paused;
        /// PlayTitleTrack checks it so that turning music on again does not restart the track from
        /// the beginning.
        /// </summary>
        bool iIsPlaying = false;

        GameServicesObjects iGSO = GameServicesObjects.GetInstance();


        /// <summary>
        /// Creates the instance inside a lock on the first call and returns the same object
        /// afterwards, so every caller shares one set of flags and cue fields.
        /// </summary>
        public static AudioPlayer GetInstance()
        {
            lock (typeof(AudioPlayer))
            {
                if (sAudioPlayer == null)
                {
                    sAudioPlayer = new AudioPlayer();
                }
            }
            return sAudioPlayer;
        }

        public bool SoundFX
        {
            set { iSoundFX = value; }
            get { return iSoundFX; }
        }

        /// <summary>
        /// Setting true starts the title track, which does nothing if it is already flagged as
        /// playing. Setting false stops MediaPlayer and clears iIsPlaying, so a later true starts
        /// the song again.
        /// </summary>
        public bool Music
        {
            set 
            { 
                iMusic = value;
                if (iMusic)
                {
                    PlayTitleTrack();
                }
                else
                {
                    MediaPlayer.Stop();
                    iIsPlaying = false;
                }
            }
            get { return iMusic; }
        }

        public AudioPlayer()
        {

            // The Game and its content manager must already be set on the services object before
            // the first GetInstance call, because the song is loaded through them here.
            iTitleSong = iGSO.Game.Content.Load<Song>("Audio/walkoffame");
        }


        /// <summary>
        /// Starts the looping title song at volume 0.2 only when music is enabled and the song is
        /// not already flagged as playing.
        /// </summary>
        public void PlayTitleTrack()
        {
            if (iMusic && (!iIsPlaying))
            {
                MediaPlayer.Volume = 0.2f;
                MediaPlayer.Play(iTitleSong);
                MediaPlayer.IsRepeating = true;
                iIsPlaying = true;
            }

        }

        /// <summary>
        /// Each call fetches a new cue from the sound bank and stores it in iScoreCue, so
        /// StopPointsAwardSound acts on the most recently started score cue.
        /// </summary>
        public void PlayLargeScoreTune()
        {
            if (iSoundFX)
            {
                iScoreCue = iGSO.SoundBank.GetCue("LargeScore");
                iScoreCue.Play();
            }
        }

        public void PlayMediumScoreTune()
        {
            if (iSoundFX)
            {
                iScoreCue = iGSO.SoundBank.GetCue("MediumScore");
                iScoreCue.Play();
            }
        }

        public void PlaySmallScoreTune()
        {
        }

         public void PlayMysterySound()
        {
            if (iSoundFX)
            {
                iMysteryCue = iGSO.SoundBank.GetCue("WeaponBonus");
                iMysteryCue.Play();
            }
        }
        /// <summary>
        /// Does nothing while sound effects are off; otherwise stops the latest score cue at once
        /// if it is still running, and drops the reference.
        /// </summary>
        public void StopPointsAwardSound()
        {
            if (iSoundFX)
            {
                if ((iScoreCue != null) && (!iScoreCue.IsStopped))
                {
                    iScoreCue.Stop(AudioStopOptions.Immediate);
                    iScoreCue = null;
                }
            }
        }

        /// <summary>
        /// This stop runs regardless of the SoundFX flag, so the tick cue is stopped even if
        /// effects were turned off after it started.
        /// </summary>
        public void StopClockTickingSound()
        {
            if (iClockTickCue != null)
            {
                iClockTickCue.Stop(AudioStopOptions.Immediate);
                iClockTickCue = null;
            }
        }

        /// <summary>
        /// The cue is kept in iClockTickCue so StopClockTickingSound can end it.
        /// </summary>
        public void PlayClockTickingSound()
        {
            if (iSoundFX)
            {
                iClockTickCue = iGSO.SoundBank.GetCue("ClockworkTimebomb");
                iClockTickCue.Play();
            }
        }

        public void PlayCompletedTune()
        {
            if (iSoundFX)
            {
                iCompleteCue = iGSO.SoundBank.GetCue("BoxComplete");
                iCompleteCue.Play();
            }
        }

        public void StopCompletedTune()
        {
            if (iCompleteCue != null)
            {
                iCompleteCue.Stop(AudioStopOptions.Immediate);
                iCompleteCue = null;
            }
        }


        /// <summary>
        /// With effects and music both on, the title song is paused and iIsPlaying cleared before
        /// the game-over cue plays. With effects off nothing happens, so the song keeps playing.
        /// </summary>
        public void PlayGameOverTune()
        {
            if (iSoundFX)
            {
                if (iMusic)
                {
                    MediaPlayer.Pause();
                    iIsPlaying = false;
                }
                iGameOverCue = iGSO.SoundBank.GetCue("GameOver");
                iGameOverCue.Play();
            }
        }

        /// <summary>
        /// When music is on, resumes the paused song and marks it as playing again, then stops the
        /// game-over cue; both steps are skipped while effects are off.
        /// </summary>
        public void StopGameOverTune()
        {
            if (iSoundFX)
            {
                if (iMusic)
                {
                    MediaPlayer.Resume();
                    iIsPlaying = true;
                }
                if (iGameOverCue != null)
                {
                    iGameOverCue.Stop(AudioStopOptions.Immediate);
                    iGameOverCue = null;
                }
            }
        }

        /// <summary>
        /// PlayCue keeps no reference, so this sound cannot be stopped early; the remaining Play
        /// methods below work the same way.
        /// </summary>
        public void PlayOpenWoodenDoorSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("OpenWoodenDoor");
            }
        }

        public void PlayJewelPickupSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("PobbleGun");
            }
        }

         public void PlayJewelSelectedSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("Tinyzap1");
            }
        }

        public void PlayJewelImpactSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("GemImpact");
            }
        }

        public void PlayRockPickupSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("ExplosionSmall");
            }
        }

        public void PlayMassiveExplosion()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("ExplosionMassive");
            }
        }

        public void PlayRockSelectedSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("Tinyzap1");
            }
        }
         
        public void PlayRockImpactSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("BumpCrate");
            }
        }

        /// <summary>
        /// The bags, dynamite and invalid-move notices all use the same cue.
        /// </summary>
        public void PlayBagsNotAvailableSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("SineOpen");
            }
        }

        public void PlayDynamiteNotAvailableSound()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("SineOpen");
            }
        }
        public void PlayInvalidMove()
        {
            if (iSoundFX)
            {
                iGSO.SoundBank.PlayCue("SineOpen");
            }
        }

    }
}
