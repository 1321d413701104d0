/*
 * Builds the pause screen's sound options menu: two meter bars with movable indicators for ambient
 * and effects volume, four speaker icons beside them, and a back-to-main-menu option. Load creates
 * everything and leaves it hidden. ExecuteAfterAdditionRoutine puts the bars and icons into the
 * game world. Active shows the menu, starts listening to the keyboard and refreshes the bars from
 * the logged profile. Left and Right on a volume option move its bar by 0.2. Each step plays a
 * preview cue at the new level, writes the level to the profile and applies it to the in-game
 * audio category. Deactive hides the menu and stops keyboard input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

using ElsaLio.Modifier;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.UI;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class PauseOptionMenu : B2Menu, IB2KeyboardObserver
    {
        /// <summary>
        /// Same colour as _enabledColor but with alpha 200. Highlighted options and indicators use
        /// it; enabled ones use the opaque colour below.
        /// </summary>
        readonly Color _highlightedColor = new Color(90, 30, 5, 200);
        readonly Color _enabledColor = new Color(90, 30, 5);

        /// <summary>
        /// Backing delegate for OnSelectBackMainMenu, which adds and removes handlers on it
        /// directly. BackMainMenu invokes it.
        /// </summary>
        private OptionSelected _backMainMenuHandler;

        public event OptionSelected OnSelectBackMainMenu
        {
            add { _backMainMenuHandler += value; }
            remove { _backMainMenuHandler -= value; }
        }

        /// <summary>
        /// One modifier is shared by every option. HighlightOption moves it to whichever option was
        /// highlighted last, so only one option pulses at a time.
        /// </summary>
        private B2ScaleModifier _scaleModifier;
        private B2MeterBar _soundEffectsBar;
        private B2MeterBar _ambientSoundBar;

        /// <summary>
        /// These indicators are kept apart from their bars, which are built around them. The
        /// highlight and enable handlers can then recolour and rescale just the indicator.
        /// </summary>
        private B2Object _soundEffectsIndicator;
        private B2Object _ambientSoundIndicator;

        /// <summary>
        /// These icons have no behaviour. They are only shown, hidden, added to and removed from
        /// the world together with the menu.
        /// </summary>
        private B2Object _ambientSoundMute;
        private B2Object _ambientSoundLoud;
        private B2Object _soundEffectsMute;
        private B2Object _soundEffectsLoud;

        /// <summary>
        /// Call only after Load and after the menu has been added, since Show touches the bars and
        /// icons. SetHighlighted(0) targets the ambient option, which CreateOptions adds first. The
        /// bars are reloaded from the profile each time, so they reflect the saved values when the
        /// menu opens.
        /// </summary>
        public void Active()
        {
            Show();

            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
            SetHighlighted(0);

            UpdateVolumes();
        }

        /// <summary>
        /// Must pair with Active. The observer is removed here, so a hidden menu no longer reacts
        /// to keys.
        /// </summary>
        public void Deactive()
        {
            Hide();

            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }

        private void UpdateVolumes()
        {
            _ambientSoundBar.SetMeasure(GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume);
            _soundEffectsBar.SetMeasure(GlobalConfig.Instance.LoggedProfile.soundData.fxVolume);
        }

        /// <summary>
        /// Acts only on released keys, so holding a key produces one action when it is let go. Each
        /// key is tested on its own, so several keys released in the same frame all take effect in
        /// this order. Down plays the change cue and calls MoveUpwards; Up plays it and calls
        /// MoveDownwards. Right and Left go to the highlighted option's Interact, which only the
        /// two volume options answer, through their OnInteract handlers.
        /// </summary>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            if (releasedKeys.Contains(B2Keys.Down))
            {
                InGameSounds.Instance.FXSoundBank.PlayCue("optionchange");
                MoveUpwards();
            }

            if (releasedKeys.Contains(B2Keys.Up))
            {
                InGameSounds.Instance.FXSoundBank.PlayCue("optionchange");
                MoveDownwards();
            }

            if (releasedKeys.Contains(B2Keys.Right))
                HighlightedOption.Interact(OptionInteraction.Upwards);

            if (releasedKeys.Contains(B2Keys.Left))
                HighlightedOption.Interact(OptionInteraction.Downwards);

            if (releasedKeys.Contains(B2Keys.Enter))
                HighlightedOption.SetStatus(OptionStatus.Selected);
        }

        /// <summary>
        /// The order matters. The modifier must exist before any option can be highlighted, and
        /// Hide dereferences the bars and icons, so CreateBars and CreateIcons must run before it.
        /// The menu stays hidden until Active is called.
        /// </summary>
        public override void Load()
        {
            _scaleModifier = new B2ScaleModifier(EaseType.Linear);

            CreateOptions();
            CreateBars();
            CreateIcons();

            Hide();

            base.Load();
        }

        /// <summary>
        /// The AddOption order fixes the menu order: ambient, effects, back. All three share one
        /// layer depth. The ambient option starts Disabled but already has the highlight colour and
        /// a 1.2 scale. The two volume options get their own highlight, enable and interact
        /// handlers; the back option only has OnSelect.
        /// </summary>
        private void CreateOptions()
        {
            Vector2 optionSize = new Vector2(260, 20);
            float layerDepth = 0.28f;

            B2Option ambientSoundOption = new B2Option();
            ambientSoundOption.LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/ambientsoundoption");
            ambientSoundOption.Status = OptionStatus.Disabled;
            ambientSoundOption.SetScale(1.2f);
            ambientSoundOption.SetColor(_highlightedColor);
            ambientSoundOption.SetSize(optionSize);
            ambientSoundOption.SetPosition(640, 340);
            ambientSoundOption.SetLayer(layerDepth);
            ambientSoundOption.OnHighlight += HighlightAmbientSoundBar;
            ambientSoundOption.OnEnable += EnableAmbientSoundBar;
            ambientSoundOption.OnInteractUpwards += IncreaseAmbientSound;
            ambientSoundOption.OnInteractDownwards += DecreaseAmbientSound;

            AddOption(ambientSoundOption);

            B2Option soundEffectsOption = new B2Option();
            soundEffectsOption.LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/soundeffectsoption");
            soundEffectsOption.SetColor(_enabledColor);
            soundEffectsOption.SetSize(optionSize);
            soundEffectsOption.SetPosition(640, 420);
            soundEffectsOption.SetLayer(layerDepth);
            soundEffectsOption.OnHighlight += HighlightSoundEffectsBar;
            soundEffectsOption.OnEnable += EnableSoundEffectsBar;
            soundEffectsOption.OnInteractUpwards += IncreaseSoundEffects;
            soundEffectsOption.OnInteractDownwards += DecreaseSoundEffects;

            AddOption(soundEffectsOption);

            B2Option backMainMenuOption = new B2Option();            
            backMainMenuOption.LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/backmenuoption");
            backMainMenuOption.SetColor(_enabledColor);
            // The back option uses its own 420x45 size instead of the shared 260x20 option size.
            backMainMenuOption.SetSize(420, 45);
            backMainMenuOption.SetPosition(640, 460);
            backMainMenuOption.SetLayer(layerDepth);
            backMainMenuOption.OnSelect += BackMainMenu;

            AddOption(backMainMenuOption);
        }

        /// <summary>
        /// Both bars are built the same way and differ only in vertical position: 320 for ambient,
        /// 400 for effects. The indicators sit one layer step apart from the bars (0.27 against
        /// 0.28).
        /// </summary>
        private void CreateBars()
        {
            _ambientSoundIndicator = new B2Object();
            _ambientSoundIndicator.LoadTexture("Pause/measurementindicator");
            _ambientSoundIndicator.SetSize(30, 30);
            _ambientSoundIndicator.SetLayer(0.27f);
            _ambientSoundIndicator.SetColor(_enabledColor);

            _ambientSoundBar = B2MeterBar.CreateWithMeasurementIndicator(_ambientSoundIndicator);
            _ambientSoundBar.MinMeasurePosition = new Vector2(10, -10);
            _ambientSoundBar.MaxMeasurePosition = new Vector2(300, -10);
            _ambientSoundBar.LoadTexture("Pause/meterbar");
            _ambientSoundBar.SetPosition(640, 320);
            _ambientSoundBar.SetSize(310, 30);
            _ambientSoundBar.SetLayer(0.28f);
            // The 0 to 2 range matches the clamp in the volume preview setter. With 0.2 steps it
            // gives ten presses from silence to maximum, and the starting measure of 1 is the
            // midpoint until Active loads the profile values.
            _ambientSoundBar.SetMeasurementInterval(0, 2);
            _ambientSoundBar.SetMeasure(1);
            _ambientSoundBar.Load();

            _soundEffectsIndicator = new B2Object();
            _soundEffectsIndicator.LoadTexture("Pause/measurementindicator");
            _soundEffectsIndicator.SetSize(30, 30);
            _soundEffectsIndicator.SetLayer(0.27f);
            _soundEffectsIndicator.SetColor(_enabledColor);

            _soundEffectsBar = B2MeterBar.CreateWithMeasurementIndicator(_soundEffectsIndicator);
            _soundEffectsBar.MinMeasurePosition = new Vector2(10, -10);
            _soundEffectsBar.MaxMeasurePosition = new Vector2(300, -10);
            _soundEffectsBar.LoadTexture("Pause/meterbar");
            _soundEffectsBar.SetPosition(640, 400);
            _soundEffectsBar.SetSize(310, 30);
            _soundEffectsBar.SetLayer(0.28f);
            _soundEffectsBar.SetMeasurementInterval(0, 2);
            _soundEffectsBar.SetMeasure(1);
            _soundEffectsBar.Load();
        }

        /// <summary>
        /// The mute icons sit at x 470 and the loud icons at x 820 or 830, on either side of the
        /// bars centred at x 640. Their heights line up with the bar rows.
        /// </summary>
        private void CreateIcons()
        {
            _ambientSoundMute = new B2Object();
            _ambientSoundMute.LoadTexture("Pause/ambientsoundmute");
            _ambientSoundMute.SetSize(40, 45);
            _ambientSoundMute.SetLayer(0.27f);
            _ambientSoundMute.SetPosition(470, 310);

            _ambientSoundLoud = new B2Object();
            _ambientSoundLoud.LoadTexture("Pause/ambientsoundloud");
            _ambientSoundLoud.SetSize(40, 45);
            _ambientSoundLoud.SetLayer(0.27f);
            _ambientSoundLoud.SetPosition(820, 310);

            _soundEffectsMute = new B2Object();
            _soundEffectsMute.LoadTexture("Pause/soundeffectsmute");
            _soundEffectsMute.SetSize(70, 50);
            _soundEffectsMute.SetLayer(0.27f);
            _soundEffectsMute.SetPosition(470, 390);

            _soundEffectsLoud = new B2Object();
            _soundEffectsLoud.LoadTexture("Pause/soundeffectsloud");
            _soundEffectsLoud.SetSize(70, 50);
            _soundEffectsLoud.SetLayer(0.27f);
            _soundEffectsLoud.SetPosition(830, 390);
        }

        /// <summary>
        /// Shows the bars and icons this class owns, then lets the base menu show its options.
        /// </summary>
        public override void Show()
        {
            _soundEffectsBar.Show();
            _ambientSoundBar.Show();

            _ambientSoundLoud.Show();
            _ambientSoundMute.Show();
            _soundEffectsLoud.Show();
            _soundEffectsMute.Show();

            base.Show();
        }

        /// <summary>
        /// Mirrors Show. Load calls it before base.Load, so the fields it touches must already
        /// exist.
        /// </summary>
        public override void Hide()
        {
            _soundEffectsBar.Hide();
            _ambientSoundBar.Hide();

            _ambientSoundLoud.Hide();
            _ambientSoundMute.Hide();
            _soundEffectsLoud.Hide();
            _soundEffectsMute.Hide();

            base.Hide();
        }

        /// <summary>
        /// Adds the shared highlight and enable handlers to every option. The two volume options
        /// then run these alongside their own indicator handlers. The bars and icons are added to
        /// the game world here because the base menu does not manage them.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            foreach (B2Option option in GetOptions())
            {
                option.OnHighlight += HighlightOption;
                option.OnEnable += EnableOption;
            }

            B2Engine.Instance.GameWorld.Add(_soundEffectsBar);
            B2Engine.Instance.GameWorld.Add(_ambientSoundBar);

            B2Engine.Instance.GameWorld.Add(_ambientSoundLoud);
            B2Engine.Instance.GameWorld.Add(_ambientSoundMute);
            B2Engine.Instance.GameWorld.Add(_soundEffectsLoud);
            B2Engine.Instance.GameWorld.Add(_soundEffectsMute);

            base.ExecuteAfterAdditionRoutine();
        }

        /// <summary>
        /// Undoes exactly what the addition routine did. Without it the options would keep the
        /// handlers and the world would keep drawing the bars and icons.
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            foreach (B2Option option in GetOptions())
            {
                option.OnHighlight -= HighlightOption;
                option.OnEnable -= EnableOption;
            }

            B2Engine.Instance.GameWorld.Remove(_soundEffectsBar);
            B2Engine.Instance.GameWorld.Remove(_ambientSoundBar);

            B2Engine.Instance.GameWorld.Remove(_ambientSoundLoud);
            B2Engine.Instance.GameWorld.Remove(_ambientSoundMute);
            B2Engine.Instance.GameWorld.Remove(_soundEffectsLoud);
            B2Engine.Instance.GameWorld.Remove(_soundEffectsMute);

            base.ExecuteAfterRemovalRoutine();
        }

        /// <summary>
        /// Enlarges the indicator to 1.5 and tints it while the ambient option is highlighted.
        /// EnableAmbientSoundBar restores scale 1 and the opaque colour.
        /// </summary>
        private void HighlightAmbientSoundBar(B2Option option)
        {
            _ambientSoundIndicator.SetColor(_highlightedColor);
            _ambientSoundIndicator.SetScale(1.5f);
        }

        private void EnableAmbientSoundBar(B2Option option)
        {
            _ambientSoundIndicator.SetScale(1f);
            _ambientSoundIndicator.SetColor(_enabledColor);
        }

        /// <summary>
        /// The steps must run in this order, and the two Decrease handlers and the effects handlers
        /// follow the same steps. First the bar moves by 0.2, so a measure of 1 becomes 1.2. Then
        /// the preview category is set to the new measure and the preview cue plays, so the player
        /// hears the level just chosen. Finally the level is stored in the profile and the
        /// background category is refreshed from it.
        /// </summary>
        private void IncreaseAmbientSound(B2Option option)
        {
            _ambientSoundBar.IncreaseMeasure(0.2f);
            InGameSounds.Instance.SetVolumePreviewVolume(_ambientSoundBar.Measure);
            InGameSounds.Instance.FXSoundBank.PlayCue("volumepreview");
            GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume = _ambientSoundBar.Measure;
            InGameSounds.Instance.UpdateBackgroundVolume();
        }

        private void DecreaseAmbientSound(B2Option option)
        {
            _ambientSoundBar.DecreaseMeasure(0.2f);
            InGameSounds.Instance.SetVolumePreviewVolume(_ambientSoundBar.Measure);
            InGameSounds.Instance.FXSoundBank.PlayCue("volumepreview");
            GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume = _ambientSoundBar.Measure;
            InGameSounds.Instance.UpdateBackgroundVolume();
        }

        private void HighlightSoundEffectsBar(B2Option option)
        {
            _soundEffectsIndicator.SetColor(_highlightedColor);
            _soundEffectsIndicator.SetScale(1.5f);
        }

        private void EnableSoundEffectsBar(B2Option option)
        {
            _soundEffectsIndicator.SetScale(1f);
            _soundEffectsIndicator.SetColor(_enabledColor);
        }

        private void IncreaseSoundEffects(B2Option option)
        {
            _soundEffectsBar.IncreaseMeasure(0.2f);
            InGameSounds.Instance.SetVolumePreviewVolume(_soundEffectsBar.Measure);
            InGameSounds.Instance.FXSoundBank.PlayCue("volumepreview");
            GlobalConfig.Instance.LoggedProfile.soundData.fxVolume = _soundEffectsBar.Measure;
            InGameSounds.Instance.UpdateFXVolume();
        }

        private void DecreaseSoundEffects(B2Option option)
        {
            _soundEffectsBar.DecreaseMeasure(0.2f);
            InGameSounds.Instance.SetVolumePreviewVolume(_soundEffectsBar.Measure);
            InGameSounds.Instance.FXSoundBank.PlayCue("volumepreview");
            GlobalConfig.Instance.LoggedProfile.soundData.fxVolume = _soundEffectsBar.Measure;
            InGameSounds.Instance.UpdateFXVolume();
        }

        /// <summary>
        /// The shared modifier pulses the option's scale from 1 to 1.1 over 0.3 seconds.
        /// BackNormalScale then returns it to 1 over 0.2 seconds.
        /// </summary>
        private void HighlightOption(B2Option option)
        {
            option.SetColor(_highlightedColor);

            _scaleModifier.SetOwner(option);
            _scaleModifier.Start(1, 1.1f, TimeSpan.FromSeconds(0.3f));
            _scaleModifier.OnFinished += BackNormalScale;
        }

        /// <summary>
        /// Unsubscribes before starting again. Otherwise finishing the return animation would call
        /// this method once more and restart it.
        /// </summary>
        private void BackNormalScale(B2Modifier modifier)
        {
            modifier.OnFinished -= BackNormalScale;
            _scaleModifier.Start(1, TimeSpan.FromSeconds(0.2f));
        }

        /// <summary>
        /// Resets both colour and scale, undoing any pulse that HighlightOption left unfinished.
        /// </summary>
        private void EnableOption(B2Option option)
        {
            option.SetColor(_enabledColor);
            option.SetScale(1);
        }

        /// <summary>
        /// The null check keeps Enter on this option harmless when no listener has subscribed.
        /// </summary>
        private void BackMainMenu(B2Option option)
        {
            if (_backMainMenuHandler != null)
                _backMainMenuHandler();
        }
    }
}
