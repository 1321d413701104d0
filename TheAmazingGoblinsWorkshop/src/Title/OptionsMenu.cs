/*
 * Builds the title options menu: two volume options backed by meter bars, and a language option
 * that scrolls through the content-listed languages and shows a flag between two arrows. Input on
 * an option runs its upward or downward handler. The handler moves the bar or the language scroll,
 * writes the new value to the logged profile, and passes it on to TitleSounds or to
 * OnChangeLanguage listeners. One shared scale modifier animates the highlighted option, and each
 * arrow has its own pulse modifier. The bars, indicators, flag and arrows are not options, so they
 * join and leave the game world through the addition and removal routines.
 */
using System;
using System.Collections.Generic;
using ElsaLio.UI;
using ElsaLio.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheAmazingGoblinsWorkshop.GameConfig;
using ElsaLio.Modifier;
using TAGWData.Language;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class OptionsMenu : B2Menu
    {
        private B2MeterBar _ambientSoundBar;
        private B2MeterBar _soundEffectsBar;

        private B2Object _ambientSoundIndicator;
        private B2Object _soundEffectsIndicator;

        private B2Option _ambientSoundOption;
        private B2Option _soundEffectsOption;
        private B2Option _languageOption;

        private B2Object _flag;
        private B2Object _leftArrow;
        private B2Object _rightArrow;

        private B2ScaleModifier _leftScaleModifier;
        private B2ScaleModifier _rightScaleModifier;
        private B2ScaleModifier _scaleModifier;

        private B2Scroll<LanguageData> _languages;

        public override void Load()
        {
            _scaleModifier = new B2ScaleModifier(EaseType.BackOut);
            _leftScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _rightScaleModifier = new B2ScaleModifier(EaseType.Linear);

            _leftArrow = new B2Object();
            _leftArrow.LoadTexture("Common/leftarrow");
            _leftArrow.SetSize(50f, 70f);
            // The arrows sit 100 pixels to either side of the flag at x 3253, at the flag's
            // height.
            _leftArrow.SetPosition(3153, 1200);
            _leftArrow.SetLayer(0.91f);

            _rightArrow = new B2Object();
            _rightArrow.LoadTexture("Common/rightarrow");
            _rightArrow.SetSize(50f, 70f);
            _rightArrow.SetPosition(3353, 1200);
            _rightArrow.SetLayer(0.91f);

            _leftScaleModifier.SetOwner(_leftArrow);
            _rightScaleModifier.SetOwner(_rightArrow);

            // The bars and options are built before base.Load, so their fields exist when the menu
            // finishes loading. CreateOptions also registers the three options with the menu.
            CreateTextures();
            CreateBars();
            CreateOptions();

            base.Load();
        }

        private void CreateOptions()
        {
            _ambientSoundOption = new B2Option();
            _ambientSoundOption.SetSize(390f, 50f);
            _ambientSoundOption.SetPosition(3253, 960);
            _ambientSoundOption.SetLayer(0.91f);
            // Only this option starts highlighted. The 1.2 scale matches where HighlightOption's
            // animation ends, so it looks already highlighted.
            _ambientSoundOption.Status = OptionStatus.Highlighted;
            _ambientSoundOption.SetScale(1.2f);
            // HighlightOption and EnableOption compare against these Name strings to pick the
            // matching bar indicator, so both places must change together.
            _ambientSoundOption.Name = "Ambient Sound";
            _ambientSoundOption.OnInteractUpwards += IncreaseAmbientSound;
            _ambientSoundOption.OnInteractDownwards += DecreaseAmbientSound;
            _ambientSoundOption.OnHighlight += HighlightOption;
            _ambientSoundOption.OnEnable += EnableOption;
            base.AddOption(_ambientSoundOption);

            _soundEffectsOption = new B2Option();
            _soundEffectsOption.SetSize(390f, 50f);
            _soundEffectsOption.SetPosition(3253, 1110);
            _soundEffectsOption.SetLayer(0.91f);
            _soundEffectsOption.Name = "Sound Effects";
            _soundEffectsOption.OnInteractUpwards += IncreaseSoundEffects;
            _soundEffectsOption.OnInteractDownwards += DecreaseSoundEffects;
            _soundEffectsOption.OnHighlight += HighlightOption;
            _soundEffectsOption.OnEnable += EnableOption;
            base.AddOption(_soundEffectsOption);

            _languageOption = new B2Option();
            _languageOption.SetSize(265f, 50f);
            _languageOption.SetPosition(3253, 1300);
            _languageOption.SetLayer(0.91f);
            _languageOption.Name = "Language";
            _languageOption.OnInteractUpwards += MoveLanguageUpwards;
            _languageOption.OnInteractDownwards += MoveLanguageDownwards;
            _languageOption.OnHighlight += HighlightOption;
            _languageOption.OnEnable += EnableOption;
            base.AddOption(_languageOption);
        }

        private void CreateBars()
        {
            _ambientSoundIndicator = new B2Object();
            _ambientSoundIndicator.LoadTexture("Options/barindicator");
            _ambientSoundIndicator.SetSize(60f, 60f);
            _ambientSoundIndicator.SetLayer(0.9f);
            // Pre-scaled because the ambient option starts highlighted. The sound-effects
            // indicator stays at its default scale.
            _ambientSoundIndicator.SetScale(1.2f);

            _ambientSoundBar = B2MeterBar.CreateWithMeasurementIndicator(_ambientSoundIndicator);
            _ambientSoundBar.LoadTexture("Options/meterbar");
            _ambientSoundBar.SetSize(595, 30f);
            _ambientSoundBar.SetPosition(3253, 900);
            _ambientSoundBar.SetLayer(0.92f);
            // The indicator travels from x 10 to x 585 inside the 595-wide bar as the measure goes
            // from 0 to 2. The start value 1 places it halfway, at about 297.5.
            _ambientSoundBar.MinMeasurePosition = new Vector2(10f, 0f);
            _ambientSoundBar.MaxMeasurePosition = new Vector2(585f, 0f);
            _ambientSoundBar.SetMeasurementInterval(0f, 2);
            _ambientSoundBar.SetMeasure(1);
            _ambientSoundBar.Load();


            _soundEffectsIndicator = new B2Object();
            _soundEffectsIndicator.LoadTexture("Options/barindicator");
            _soundEffectsIndicator.SetSize(60f, 60f);
            _soundEffectsIndicator.SetLayer(0.9f);

            _soundEffectsBar = B2MeterBar.CreateWithMeasurementIndicator(_soundEffectsIndicator);
            _soundEffectsBar.LoadTexture("Options/meterbar");
            _soundEffectsBar.SetSize(595, 30f);
            _soundEffectsBar.SetPosition(3253, 1050);
            _soundEffectsBar.SetLayer(0.92f);
            _soundEffectsBar.MinMeasurePosition = new Vector2(10f, 0f);
            _soundEffectsBar.MaxMeasurePosition = new Vector2(585f, 0f);
            _soundEffectsBar.SetMeasurementInterval(0f, 2);
            _soundEffectsBar.SetMeasure(1);
            _soundEffectsBar.Load();

        }

        private void CreateTextures()
        {
            _flag = new B2Object();
            _flag.SetSize(80f, 60f);
            _flag.SetPosition(3253, 1200);
            _flag.SetLayer(0.91f);

            ExistingLanguages existingLanguages = B2Engine.Instance.Content.Load<ExistingLanguages>("Languages/existinglanguages");
            _languages = new B2Scroll<LanguageData>();
            // Looping lets the language choice wrap from the last entry back to the first.
            _languages.IsLoop = true;
            _languages.Lenght = 1;
            int i = 0;

            // i counts elements in the order they are added, so it is the index SetHighlighted
            // needs for the entry matching the current language.
            foreach (LanguageData language in existingLanguages.languages)
            {
                _languages.AddElement(language);

                if (GlobalConfig.Instance.CurrentLanguage.abbreviation == language.abbreviation)
                    _languages.SetHighlighted(i);
                
                i++;
            }

            // The flag texture path is the language abbreviation under "Languages/".
            _flag.Texture = B2Engine.Instance.Content.Load<Texture2D>("Languages/" + _languages.GetHighlightedElement().abbreviation);
        }

        /// <summary>
        /// Option labels are localised per abbreviation folder, so this must run again after the
        /// current language changes.
        /// </summary>
        public void LoadDynamicTextures()
        {
            string abbreviation = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            
            _ambientSoundOption.LoadTexture("Options/" + abbreviation + "/ambientsoundoption");
            _soundEffectsOption.LoadTexture("Options/" + abbreviation + "/soundeffectsoption");
            _languageOption.LoadTexture("Options/" + abbreviation + "/languageoption");
        }

        public event LanguageChangedHandler OnChangeLanguage;

        #region Scale Modification

        private void HighlightOption(B2Option option)
        {
            // One modifier is shared, so highlighting an option takes it from the previously
            // animated option and grows the new one from 1 to 1.2 over half a second.
            _scaleModifier.SetOwner(option);
            _scaleModifier.Start(1f, 1.2f, TimeSpan.FromSeconds(0.5));

            if (option.Name == "Ambient Sound")
                _ambientSoundIndicator.SetScale(1.2f);
            else if (option.Name == "Sound Effects")
                _soundEffectsIndicator.SetScale(1.2f);
        }

        private void EnableOption(B2Option option)
        {
            // Detaches the shared modifier so it stops driving the option's scale before the scale
            // is reset to 1.
            _scaleModifier.SetOwner(null);
            option.SetScale(1f);

            if (option.Name == "Ambient Sound")
                _ambientSoundIndicator.SetScale(1f);
            else if (option.Name == "Sound Effects")
                _soundEffectsIndicator.SetScale(1f);
        }

        #endregion

        /// <summary>
        /// Moves both bars to the profile's saved volumes, for example after a profile is loaded.
        /// </summary>
        public void UpdateBars()
        {
            _ambientSoundBar.SetMeasure(GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume);
            _soundEffectsBar.SetMeasure(GlobalConfig.Instance.LoggedProfile.soundData.fxVolume);
        }

        private void IncreaseAmbientSound(B2Option option)
        {
            // Each press changes the measure by 0.2, so the full 0..2 range takes ten presses. The
            // clamped Measure, not the raw step, is what gets previewed and stored.
            _ambientSoundBar.IncreaseMeasure(0.2f);
            SetAndPlayVolumePreview(_ambientSoundBar.Measure);
            GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume = _ambientSoundBar.Measure;
            // Updates the title screen audio, not InGameSounds. The in-game audio reads the
            // profile value the next time it runs UpdateVolumes.
            TitleSounds.Instance.UpdateBackgroundVolume();
        }

        private void DecreaseAmbientSound(B2Option option)
        {
            _ambientSoundBar.DecreaseMeasure(0.2f);
            SetAndPlayVolumePreview(_ambientSoundBar.Measure);
            GlobalConfig.Instance.LoggedProfile.soundData.backgroundVolume = _ambientSoundBar.Measure;
            TitleSounds.Instance.UpdateBackgroundVolume();
        }

        private void IncreaseSoundEffects(B2Option option)
        {
            _soundEffectsBar.IncreaseMeasure(0.2f);
            SetAndPlayVolumePreview(_soundEffectsBar.Measure);
            GlobalConfig.Instance.LoggedProfile.soundData.fxVolume = _soundEffectsBar.Measure;
            TitleSounds.Instance.UpdateFXVolume();
        }

        private void DecreaseSoundEffects(B2Option option)
        {
            _soundEffectsBar.DecreaseMeasure(0.2f);
            SetAndPlayVolumePreview(_soundEffectsBar.Measure);
            GlobalConfig.Instance.LoggedProfile.soundData.fxVolume = _soundEffectsBar.Measure;
            TitleSounds.Instance.UpdateFXVolume();
        }

        private void SetAndPlayVolumePreview(float volume)
        {
            // Sets the preview category to the bar level and then plays a sample cue, so the
            // player hears the new level right away.
            TitleSounds.Instance.SetVolumePreviewVolume(volume);
            TitleSounds.Instance.FXSoundBank.PlayCue("volumepreview");
        }

        private void MoveLanguageUpwards(B2Option option)
        {
            // Pulses the right arrow to 1.2 over 0.2 s. BackNormalScale then returns it to 1 and
            // unsubscribes itself, so the handler runs once per press.
            _rightScaleModifier.Start(1.2f, TimeSpan.FromSeconds(0.2f));
            _rightScaleModifier.OnFinished += BackNormalScale;
            
            _languages.MoveUpwards();
            _flag.Texture = B2Engine.Instance.Content.Load<Texture2D>("Languages/" + _languages.GetHighlightedElement().abbreviation);
            // Stores the chosen LanguageData in the profile before notifying listeners, so
            // handlers of OnChangeLanguage can read it.
            GlobalConfig.Instance.LoggedProfile.language = _languages.GetHighlightedElement();

            if (OnChangeLanguage != null)
                OnChangeLanguage();
        }

        private void MoveLanguageDownwards(B2Option option)
        {
            // Downward moves pair with the left arrow, mirroring MoveLanguageUpwards.
            _leftScaleModifier.Start(1.2f, TimeSpan.FromSeconds(0.2f));
            _leftScaleModifier.OnFinished += BackNormalScale;

            _languages.MoveDownwards();
            _flag.Texture = B2Engine.Instance.Content.Load<Texture2D>("Languages/" + _languages.GetHighlightedElement().abbreviation);
            GlobalConfig.Instance.LoggedProfile.language = _languages.GetHighlightedElement();

            if (OnChangeLanguage != null)
                OnChangeLanguage();
        }

        private void BackNormalScale(B2Modifier modifier)
        {
            modifier.OnFinished -= BackNormalScale;

            B2ScaleModifier scaleModifier = modifier as B2ScaleModifier;
            // The cast works because only the two arrow B2ScaleModifiers subscribe this handler.
            scaleModifier.Start(1f, TimeSpan.FromSeconds(0.2f));
        }

        /// <summary>
        /// Highlights the scroll entry that matches GlobalConfig's CurrentLanguage and reloads the
        /// flag. If no entry matches, the previous highlight and flag stay.
        /// </summary>
        public void UpdateLanguage()
        {
            int i = 0;
            foreach (LanguageData language in _languages.Elements)
            {
                if (language.abbreviation == GlobalConfig.Instance.CurrentLanguage.abbreviation)
                {
                    _languages.SetHighlighted(i);
                    _flag.Texture = B2Engine.Instance.Content.Load<Texture2D>("Languages/" + _languages.GetHighlightedElement().abbreviation);
                }

                i++;
            }
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            // These objects are not registered as options, so the menu's base routine would not
            // add them. They are added here, in step with the menu.
            B2Engine.Instance.GameWorld.Add(_ambientSoundBar);
            B2Engine.Instance.GameWorld.Add(_soundEffectsBar);
            B2Engine.Instance.GameWorld.Add(_ambientSoundIndicator);
            B2Engine.Instance.GameWorld.Add(_soundEffectsIndicator);
            B2Engine.Instance.GameWorld.Add(_flag);
            B2Engine.Instance.GameWorld.Add(_rightArrow);
            B2Engine.Instance.GameWorld.Add(_leftArrow);
            
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            // Removes exactly the objects that ExecuteAfterAdditionRoutine added, so none stay in
            // the world after the menu is gone.
            B2Engine.Instance.GameWorld.Remove(_ambientSoundBar);
            B2Engine.Instance.GameWorld.Remove(_soundEffectsBar);
            B2Engine.Instance.GameWorld.Remove(_ambientSoundIndicator);
            B2Engine.Instance.GameWorld.Remove(_soundEffectsIndicator);
            B2Engine.Instance.GameWorld.Remove(_flag);
            B2Engine.Instance.GameWorld.Remove(_rightArrow);
            B2Engine.Instance.GameWorld.Remove(_leftArrow);
            
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
