/*
 * Shows a seven-page tutorial as a scroll of textures that the player browses with the arrow keys.
 * Create builds the page object and arrow images, the arrows' scale modifiers and then the page
 * textures, in that order because each step uses objects the previous one made. Left and Right
 * move through the scroll and make the matching arrow grow and then shrink back. Escape ends the
 * tutorial, which stops keyboard input and loads the level select screen behind a loading screen.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Modifier;
using ElsaLio.UI;
using ElsaLio.Graphics;

using TheAmazingGoblinsWorkshop.LevelSelect;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
	public class Tutorial : IGameMode, IB2KeyboardObserver
	{
		// Tutorial pages scroll and tutorial page representation
		private B2Scroll<Texture2D> _tutorialPages;
		private ElsaLio.Core.B2Object _tutorialPage;

		// Arrows to indicate how to navitate during the tutorial
		private ElsaLio.Core.B2Object _leftArrow;
		private ElsaLio.Core.B2Object _rightArrow;
		private ElsaLio.Core.B2Object _backWarning;

		//Animation to the arrows
		private B2ScaleModifier _leftScaleModifier, _rightScaleModifier;
		#region IGameMode Methods
		public void Start ()
		{
			ElsaLio.Core.B2Engine.Instance.InputManager.AddKeyboardObserver (this);
		}
		public void Stop ()
		{
			ElsaLio.Core.B2Engine.Instance.InputManager.RemoveKeyboardObserver (this);
			// The level select screen is loaded with a loading screen shown while it loads.
			ElsaLio.Core.B2Engine.Instance.ScreenLoader.LoadScreen (new LevelSelect.LevelScreen (), new TheAmazingGoblinsWorkshop.Loading.LoadingScreen ());
		}
		public void Finish (bool completed)
		{
			// Not needed
		}

		public void AddContentGameWorld ()
		{
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_tutorialPage);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_leftArrow);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_rightArrow);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Add (_backWarning);
		}
		#endregion
		#region Keyboard Processing
		public void ProcessKeyboardUpdates (B2Keyboard keyboard)
		{
			List<B2Keys> releasedKeys = keyboard.GetReleasedKeys ();

			// Left and Right are checked independently, so releasing both in one update moves down
			// and then up.
			if (releasedKeys.Contains (B2Keys.Left))
			    MovePageDownwards();
			if (releasedKeys.Contains (B2Keys.Right))
			    MovePageUpwards();

			if (releasedKeys.Contains (B2Keys.Escape))
			    Stop ();
		}
		private void MovePageDownwards()
		{
			_tutorialPages.MoveDownwards ();
			_tutorialPage.Texture = _tutorialPages.GetHighlightedElement ();

			// The arrow grows to 1.3 times its size over 0.2 seconds; BackNormalScale then returns
			// it to normal.
			_leftScaleModifier.OnFinished += BackNormalScale;
			_leftScaleModifier.Start (1.3f, TimeSpan.FromSeconds(0.2));
		}
		private void MovePageUpwards()
		{
			_tutorialPages.MoveUpwards ();
			_tutorialPage.Texture = _tutorialPages.GetHighlightedElement ();

			_rightScaleModifier.OnFinished += BackNormalScale;
			_rightScaleModifier.Start (1.3f, TimeSpan.FromSeconds(0.2));
		}
		/// <summary>
		/// It unsubscribes before restarting the modifier, so the shrink back to 1.0 does not raise
		/// another return.
		/// </summary>
		private void BackNormalScale(B2Modifier modifier)
		{
			modifier.OnFinished -= BackNormalScale;

			var scaleModifier = modifier as B2ScaleModifier;
			// The cast holds because this handler is attached only to the two scale modifiers.
			scaleModifier.Start (1.0f, TimeSpan.FromSeconds (0.2));
		}
		#endregion
		#region Builder methods
		/// <summary>
		/// The arrows step also builds the page object and the scroll, which CreateTutorialPage
		/// fills, and the modifiers need the arrows as owners.
		/// </summary>
		public void Create()
		{
			CreateArrows ();
			CreateModifiers ();
			CreateTutorialPage ();
		}
		private void CreateArrows()
		{
			_tutorialPage = new ElsaLio.Core.B2Object ();
			_tutorialPage.SetSize (1260, 710);
			_tutorialPage.SetPosition (640, 360);
			_tutorialPage.SetLayer (0.90f);

			_tutorialPages = new B2Scroll<Texture2D> ();
			// The scroll shows one page at a time.
			_tutorialPages.Lenght = 1;

			_rightArrow = new ElsaLio.Core.B2Object ();
			_rightArrow.LoadTexture ("Common/rightarrow");
			_rightArrow.SetSize (50, 70);
			_rightArrow.SetPosition (1180, 100);
			_rightArrow.SetLayer (0.8f);

			_leftArrow = new ElsaLio.Core.B2Object ();
			_leftArrow.LoadTexture ("Common/leftArrow");
			_leftArrow.SetSize (50, 70);
			_leftArrow.SetPosition (100, 100);
			_leftArrow.SetLayer (0.8f);

			_backWarning = new ElsaLio.Core.B2Object ();
			_backWarning.LoadTexture ("Tutorial/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/backwarning");
			_backWarning.SetSize (230, 90);
			_backWarning.SetPosition (640, 30);
			_backWarning.SetLayer (0.8f);
		}
		private void CreateModifiers()
		{
			_rightScaleModifier = new B2ScaleModifier (EaseType.QuartOut);
			_rightScaleModifier.SetOwner (_rightArrow);
			_leftScaleModifier = new B2ScaleModifier (EaseType.QuartOut);
			_leftScaleModifier.SetOwner (_leftArrow);
		}
		private void CreateTutorialPage()
		{
			// Create seven pages, 0 - 6
			string currentLanguage = GlobalConfig.Instance.CurrentLanguage.abbreviation;
			// Page textures are loaded for the current language and named with their index, from
			// tutorial0 to tutorial6.
			for (int i = 0; i < 7; i++) {
				Texture2D texture = ElsaLio.Core.B2Engine.Instance.Content.Load<Texture2D> ("Tutorial/" + currentLanguage + "/tutorial" + i.ToString ());
				_tutorialPages.AddElement (texture);
			}

			// The first page is shown as soon as the pages are loaded.
			_tutorialPage.Texture = _tutorialPages.GetHighlightedElement ();
		}
		#endregion
		public void Unload()
		{
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_tutorialPage);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_rightArrow);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_leftArrow);
			ElsaLio.Core.B2Engine.Instance.GameWorld.Remove (_backWarning);
		}
	}
}
