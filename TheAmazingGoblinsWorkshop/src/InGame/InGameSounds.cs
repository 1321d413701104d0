/*
 * Holds the in-game XACT audio as a single instance: Load opens the engine, two wave banks and two
 * sound banks, and applies the logged profile's volumes to the "Background" and "FX" categories.
 * Playback goes through the exposed sound banks. ActiveStream and DeactiveStream add and remove
 * the object from the engine's update loop, which calls AudioEngine.Update each frame. Every
 * method except the registration pair and IsEnabled dereferences the engine, so Load must come
 * first.
 */
using Microsoft.Xna.Framework.Audio;
using ElsaLio.Core;
using ElsaLio.Modifier;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class InGameSounds : IB2Updateable
    {
        private static InGameSounds _instance = new InGameSounds();
        public static InGameSounds Instance
        {
            get { return _instance; }
        }

        private AudioEngine _audioEngine;

        private WaveBank _ambientWB;
        private SoundBank _ambientSB;

        private WaveBank _fxWB;
        private SoundBank _fxSB;

        public SoundBank AmbientSoundBank
        {
            get { return _ambientSB; }
        }

        public SoundBank FXSoundBank
        {
            get { return _fxSB; }
        }

        private InGameSounds()
        {
        }

        public void Load()
        {
            _audioEngine = new AudioEngine(@"Content\Sounds\ingame\ingamesounds.xgs");

            // The offset and packet-size arguments open the ambient bank as a streaming wave bank,
            // which depends on AudioEngine.Update being called regularly.
            _ambientWB = new WaveBank(_audioEngine, @"Content\Sounds\ingame\ambientwb.xwb", 0, 4);
            _ambientSB = new SoundBank(_audioEngine, @"Content\Sounds\ingame\ambientsb.xsb");
            _fxWB = new WaveBank(_audioEngine, @"Content\Sounds\ingame\fxwb.xwb");
            _fxSB = new SoundBank(_audioEngine, @"Content\Sounds\ingame\fxsb.xsb");
            // Applies the stored volumes at once, so sounds never play at the category defaults.
            UpdateVolumes();
        }

        public void Unload()
        {
            // The banks depend on the engine, so they are disposed before it.
            _ambientSB.Dispose();
            _ambientWB.Dispose();

            _fxWB.Dispose();
            _fxSB.Dispose();
            _audioEngine.Dispose();
        }

        public void UpdateVolumes()
        {
            UpdateBackgroundVolume();
            UpdateFXVolume();
        }

        public void UpdateBackgroundVolume()
        {
            AudioCategory category = _audioEngine.GetCategory("Background");
            category.SetVolume(GameConfig.GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume);
        }

        public void UpdateFXVolume()
        {
            AudioCategory category = _audioEngine.GetCategory("FX");
            category.SetVolume(GameConfig.GlobalConfig.Instance.LoggedProfile.soundData.fxVolume);
        }

        public void SetVolumePreviewVolume(float volume)
        {
            // Clamps to 0..2, the same range as the options meter bars. For example, 2.4 becomes 2
            // and -0.1 becomes 0.
            if (volume < 0f)
                volume = 0f;
            else if (volume > 2f)
                volume = 2f;

            AudioCategory category = _audioEngine.GetCategory("VolumePreview");
            category.SetVolume(volume);
        }

        public void ActiveStream()
        {
            // After this call the engine calls Update every frame. IsEnabled always returns true,
            // so the updates continue until DeactiveStream.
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

        public void Update()
        {
            _audioEngine.Update();
        }
    }
}
