/*
 * Shows one medal image at a time on a wall board, with left and right arrows to browse. Load
 * builds and places the board, a language-specific goals label, the medal slot and the arrows, and
 * the addition routine puts them all into the world. Active must then be called with the earned
 * medal ids: it loads each medal's texture for the current language into a scroll and starts
 * listening to the keyboard. Released Left and Right keys step through the scroll and pulse the
 * matching arrow. The removal routine stops listening.
 */
using System;
using System.Collections.Generic;

using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using ElsaLio.Modifier;
using ElsaLio.UI;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TAGWData.Medals;

namespace TheAmazingGoblinsWorkshop.InGame {

    public class MedalWall : B2Object, IB2KeyboardObserver {

        #region Topmost Attributes
        private B2Object _medalsWall, _goalsLabel, _medal;
        /// <summary>
        /// Created fresh by each Active call; it is null until the first call.
        /// </summary>
        private B2Scroll<Texture2D> _medalsTextures;
        #endregion

        #region Arrows
        private B2Object _leftArrow, _rightArrow;
        private B2ScaleModifier _leftScaleModifier, _rightScaleModifier;
        #endregion

        #region Loading methods
        public override void Load() {
            _medalsWall = new B2Object();
            _medalsWall.LoadTexture("Result/medalswall");
            _medalsWall.SetSize(460, 260);
            _medalsWall.SetPosition(1030, 155);
            _medalsWall.SetLayer(0.19f);

            _goalsLabel = new B2Object();
            // The goals label texture path includes the current profile's language abbreviation.
            _goalsLabel.LoadTexture("Result/" + GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation + "/goalsLabel");
            _goalsLabel.SetSize(220, 45);
            _goalsLabel.SetPosition(1030, 22);
            _goalsLabel.SetLayer(0.18f);

            // Has no texture until Active finds at least one medal.
            _medal = new B2Object();
            _medal.SetSize(240, 250);
            _medal.SetPosition(1030, 155);
            _medal.SetLayer(0.17f);

            _leftArrow = new B2Object();
            _leftArrow.LoadTexture("Common/leftarrow");
            _leftArrow.SetSize(50, 70);
            _leftArrow.SetPosition(835, 150);
            _leftArrow.SetLayer(0.17f);
            _leftScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _leftScaleModifier.SetOwner(_leftArrow);

            _rightArrow = new B2Object();
            _rightArrow.LoadTexture("Common/rightarrow");
            _rightArrow.SetSize(50, 70);
            _rightArrow.SetPosition(1225, 150);
            _rightArrow.SetLayer(0.17f);
            _rightScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _rightScaleModifier.SetOwner(_rightArrow);

            base.Load();
        }
        #endregion

        #region Addition and removal methods
        public override void ExecuteAfterAdditionRoutine() {
            B2Engine.Instance.GameWorld.Add(_medalsWall);
            B2Engine.Instance.GameWorld.Add(_goalsLabel);
            B2Engine.Instance.GameWorld.Add(_medal);
            B2Engine.Instance.GameWorld.Add(_leftArrow);
            B2Engine.Instance.GameWorld.Add(_rightArrow);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine() {
            // Stops listening first so no key is handled while the parts are leaving the world.
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
            B2Engine.Instance.GameWorld.Remove(_medalsWall);
            B2Engine.Instance.GameWorld.Remove(_goalsLabel);
            B2Engine.Instance.GameWorld.Remove(_medal);
            B2Engine.Instance.GameWorld.Remove(_leftArrow);
            B2Engine.Instance.GameWorld.Remove(_rightArrow);
            base.ExecuteAfterRemovalRoutine();
        }
        #endregion

        #region Execute routine methods
        public void Active(List<MedalID> medals) {
            // Each call registers the wall as an observer again and rebuilds the scroll from
            // scratch.
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);

            _medalsTextures = new B2Scroll<Texture2D>();
            _medalsTextures.Lenght = 1;

            string language = GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation;
            foreach (MedalID medalID in medals) {
                // Each id must exist in the medal list; GetMedalData returns null for an unknown
                // one, and reading assetName would then throw.
                MedalData medalData = GameConfig.GlobalConfig.Instance.GetMedalData(medalID);
                _medalsTextures.AddElement(B2Engine.Instance.Content.Load<Texture2D>("Medals/" + language + "/" + medalData.assetName));
            }
            // With an empty list the medal slot stays textureless.
            if (medals.Count != 0)
                _medal.Texture = _medalsTextures.GetHighlightedElement();
        }

        public void ProcessKeyboardUpdates(B2Keyboard keyboard) {
            // With no medals, browsing keys are ignored.
            if (_medalsTextures.Count == 0) return;

            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            bool updated = false;
            // Left steps the scroll down and Right steps it up; both may apply in the same update.
            if (releasedKeys.Contains(B2Keys.Left)) {
                _medalsTextures.MoveDownwards();
                updated = true;
                // The arrow grows from 1.0 to 1.2 over 0.5 s. BackNormalScale then shrinks it back
                // over 0.2 s.
                _leftScaleModifier.Start(1.0f, 1.2f, TimeSpan.FromSeconds(0.5f));
                // One handler is added per press, and each BackNormalScale run removes one of
                // them.
                _leftScaleModifier.OnFinished += BackNormalScale;
            }
            if (releasedKeys.Contains(B2Keys.Right)) {
                _medalsTextures.MoveUpwards();
                updated = true;
                _rightScaleModifier.Start(1.0f, 1.2f, TimeSpan.FromSeconds(0.5f));
                _rightScaleModifier.OnFinished += BackNormalScale;
            }
            // The shown texture is only refreshed after a browsing key.
            if (updated)
                _medal.Texture = _medalsTextures.GetHighlightedElement();
        }

        /// <summary>
        /// Shared by both arrows: it unsubscribes itself, then reverses the finished modifier from
        /// 1.2 back to 1.0.
        /// </summary>
        private void BackNormalScale(B2Modifier modifier) {
            modifier.OnFinished -= BackNormalScale;
            B2ScaleModifier scaleModifier = modifier as B2ScaleModifier;
            scaleModifier.Start(1.2f, 1.0f, TimeSpan.FromSeconds(0.2f));
        }
        #endregion

        #region Show and hide methods
        /// <summary>
        /// Shows and hides every part together with the wall itself.
        /// </summary>
        public override void Show() {
            _medalsWall.Show();
            _goalsLabel.Show();
            _medal.Show();
            _leftArrow.Show();
            _rightArrow.Show();
            base.Show();
        }

        public override void Hide() {
            _medalsWall.Hide();
            _goalsLabel.Hide();
            _medal.Hide();
            _leftArrow.Hide();
            _rightArrow.Hide();
            base.Hide();
        }
        #endregion

    }
}
