using Microsoft.Xna.Framework.Audio;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.LevelSelect
{
    /// <summary>
    /// Process-wide holder of the XACT sound engine and banks used on the level select. Load must be
    /// called before SoundBank is used.
    /// </summary>
    public class LevelSounds
    {
        private static LevelSounds _instance = new LevelSounds();

        private AudioEngine _audioEngine;
        private WaveBank _waveBank;
        private SoundBank _soundBank;

        private LevelSounds()
        {
        }

        public static LevelSounds Instance
        {
            get { return _instance; }
        }

        public SoundBank SoundBank
        {
            get { return _soundBank; }
        }

        public void Load()
        {
            // XACT needs the engine built first, because both banks are created against it.
            _audioEngine = new AudioEngine(@"Content\Sounds\level\levelsounds.xgs");
            _waveBank = new WaveBank(_audioEngine, @"Content\Sounds\level\fxwb.xwb");
            _soundBank = new SoundBank(_audioEngine, @"Content\Sounds\level\fxsb.xsb");

            // The FX category volume is taken from the logged-in profile, so a profile must be
            // logged in before Load is called.
            _audioEngine.GetCategory("FX").SetVolume(GlobalConfig.Instance.LoggedProfile.soundData.fxVolume);
        }

        public void Unload()
        {
            // The banks depend on the engine, so they are disposed before it.
            _soundBank.Dispose();
            _waveBank.Dispose();
            _audioEngine.Dispose();
        }
    }
}
