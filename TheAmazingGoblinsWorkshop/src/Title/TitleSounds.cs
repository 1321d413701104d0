/*
 * Holds the title screen's XACT audio in a single instance. Load creates the audio engine, a
 * streaming theme wave bank, an effects wave bank and their sound banks, then applies the logged
 * profile's volumes. ActiveStream and DeactiveStream add and remove the instance from the engine's
 * update list, so AudioEngine.Update runs each frame only while it is registered. The volume
 * methods read from the profile, or clamp a given value, and set the matching audio category.
 * Every method other than Update needs Load to have run first. Unload disposes everything.
 */
using Microsoft.Xna.Framework.Audio;

using ElsaLio.Core;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class TitleSounds : IB2Updateable
    {
        private AudioEngine _audioEngine;

        private WaveBank _themesWB;
        private WaveBank _fxWB;

        private SoundBank _themesSB;
        private SoundBank _fxSB;

        /// <summary>
        /// Created once by the static initializer. The private constructor allows no other
        /// instance.
        /// </summary>
        private static TitleSounds _instance = new TitleSounds();

        private TitleSounds() { }

        public static TitleSounds Instance
        {
            get { return _instance; }
        }

        public SoundBank ThemesSoundBank
        {
            get { return _themesSB; }
        }

        public SoundBank FXSoundBank
        {
            get { return _fxSB; }
        }

        public void Load()
        {
            _audioEngine = new AudioEngine("Content\\Sounds\\title\\titlesounds.xgs");

            // The offset of 0 and packet size of 4 make this a streaming wave bank, read from disk
            // while it plays. That is one reason AudioEngine.Update must keep running while title
            // themes play.
            _themesWB = new WaveBank(_audioEngine, "Content\\Sounds\\title\\themeswb.xwb", 0, 4);
            _themesSB = new SoundBank(_audioEngine, "Content\\Sounds\\title\\themessb.xsb");

            _fxWB = new WaveBank(_audioEngine, "Content\\Sounds\\title\\fxwb.xwb");
            _fxSB = new SoundBank(_audioEngine, "Content\\Sounds\\title\\fxsb.xsb");

            UpdateVolumes();
        }

        public void Unload()
        {
            // The banks depend on the engine, so they are disposed before it.
            _themesWB.Dispose();
            _themesSB.Dispose();

            _fxWB.Dispose();
            _fxSB.Dispose();
            _audioEngine.Dispose();
        }

        public void ActiveStream()
        {
            B2Engine.Instance.RegisterUpdate(this);
        }

        public void DeactiveStream()
        {
            B2Engine.Instance.UnregisterUpdate(this);
        }

        public bool IsEnabled()
        {
            return true;
        }

        /// <summary>
        /// Does nothing before Load, so registering for updates before loading does not throw.
        /// </summary>
        public void Update()
        {

            if (_audioEngine != null)
                _audioEngine.Update();
        }

        public void UpdateVolumes()
        {
            UpdateBackgroundVolume();
            UpdateFXVolume();
        }

        /// <summary>
        /// Copies the profile's stored level into the Background category. This method and
        /// UpdateFXVolume need Load to have created the engine.
        /// </summary>
        public void UpdateBackgroundVolume()
        {
            _audioEngine.GetCategory("Background").SetVolume(GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume);
        }

        public void UpdateFXVolume()
        {
            _audioEngine.GetCategory("FX").SetVolume(GlobalConfig.Instance.LoggedProfile.soundData.fxVolume);
        }

        /// <summary>
        /// Clamps to 0 to 2 before setting the category, so -0.1 becomes 0 and 2.3 becomes 2. This
        /// is the same range the pause menu's bars use.
        /// </summary>
        public void SetVolumePreviewVolume(float volume)
        {
            if (volume < 0)
                volume = 0;
            else if (volume > 2)
                volume = 2;

            _audioEngine.GetCategory("VolumePreview").SetVolume(volume);
        }
    }
}
