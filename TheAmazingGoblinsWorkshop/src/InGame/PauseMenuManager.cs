/*
 * Drives the pause panel and its five sub-menus. Load must run first: it loads the localized panel
 * texture, creates the scale modifier and sub-menus, and wires each sub-menu's selection events to
 * the switching methods. Show grows the panel from scale 0 to 1 with a bounce; when that ends, the
 * main menu is activated and the Pause object starts receiving keyboard input. Switching works by
 * deactivating the open menu and activating the target one. While a confirm dialog is open, Pause
 * is disabled until cancel re-enables it, and the sub-menus enter and leave the game world along
 * with this manager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ElsaLio.Core;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using ElsaLio.Graphics;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class PauseMenuManager : B2Object {
		private B2ScaleModifier _scaleModifier;
		private PauseMainMenu _pauseMainMenu;
		private PauseOptionMenu _pauseOptionMenu;
		private PauseHelpMenu _pauseHelpMenu;
		private PauseConfirmExit _pauseConfirmExit;
		private PauseConfirmRestart _pauseConfirmRestart;
		/// <summary>
		/// The pause controller: it observes keys once the panel is open, is disabled during
		/// confirmations and resumes the game.
		/// </summary>
		private Pause _pause;
	   public PauseMenuManager(Pause pause) : base() {
		   _pause = pause;
	   }
	   public override void Show() {
		   Console.WriteLine("Show");
		   _scaleModifier.Start(0, 1, TimeSpan.FromSeconds(0.6f));
		   // ShowContent detaches itself, so the handler runs once for each finished opening.
		   _scaleModifier.OnFinished += ShowContent;
		   base.Show();
	   }
	   public override void Hide() {
		   // The null checks let Hide run before Load has created the sub-menus.
		   if (_pauseMainMenu != null) {
			   _pauseMainMenu.Hide();
			   _pauseMainMenu.Deactive();
		   }
		   if (_pauseOptionMenu != null) {
			   _pauseOptionMenu.Hide();
			   _pauseOptionMenu.Deactive();
		   }
		   if (_pauseHelpMenu != null) {
			   _pauseHelpMenu.Hide();
			   _pauseHelpMenu.Deactive();
		   }
		   if (_pauseConfirmExit != null) {
			   _pauseConfirmExit.Hide();
			   _pauseConfirmExit.Deactive();
		   }
		   if (_pauseConfirmRestart != null) {
			   _pauseConfirmRestart.Hide();
			   _pauseConfirmRestart.Deactive();
		   }
		   base.Hide();
	   }
	   private void ShowContent(B2Modifier modifier) {
		   modifier.OnFinished -= ShowContent;
		   ShowMainMenu();

		   // Pause starts observing keys only once the panel has finished growing.
		   B2Engine.Instance.InputManager.AddKeyboardObserver(_pause);
	   }
	   /// <summary>
	   /// Bound to both confirm dialogs' cancel, so Pause is enabled again before the main menu
	   /// returns.
	   /// </summary>
	   private void ActiveShowMainMenu() {
		   _pause.Enable();
		   ShowMainMenu();
	   }
	   /// <summary>
	   /// Every other menu is deactivated first, so this works from whichever sub-menu is open.
	   /// </summary>
	   private void ShowMainMenu() {
		   _pauseConfirmRestart.Deactive();
		   _pauseConfirmExit.Deactive();
		   _pauseHelpMenu.Deactive();
		   _pauseOptionMenu.Deactive();
		   _pauseMainMenu.Active();
	   }
	   /// <summary>
	   /// Only the main menu needs deactivating, because options and help are reached only from it.
	   /// </summary>
	   private void ShowOptionMenu() {
		   _pauseMainMenu.Deactive();
		   _pauseOptionMenu.Active();
	   }
	   private void ShowHelp() {
		   _pauseMainMenu.Deactive();
		   _pauseHelpMenu.Active();
	   }
	   /// <summary>
	   /// Pause stays disabled until the dialog's cancel routes through ActiveShowMainMenu.
	   /// </summary>
	   private void ConfirmExit() {
		   _pause.Disable();
		   _pauseMainMenu.Deactive();
		   _pauseConfirmExit.Active();
	   }
	   private void ConfirmRestart() {
		   _pause.Disable();
		   _pauseMainMenu.Deactive();
		   _pauseConfirmRestart.Active();
	   }
	   public override void Load() {
		   // The texture path includes the current language's abbreviation, so the panel matches
		   // the language chosen at load time.
		   LoadTexture("Pause/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/pausemainmenu");
		   SetSize(555, 450);
		   SetPosition(640, 360);
		   SetLayer(0.29f);
		   // Scale 0 keeps the panel invisible until Show grows it.
		   SetScale(0);
		   _scaleModifier = new B2ScaleModifier(EaseType.BounceOut);
		   _scaleModifier.SetOwner(this);
		   CreatePauseMenu();
		   CreatePauseOption();
		   CreatePauseHelp();
		   CreatePauseConfirmExit();
		   CreatePauseConfirmRestart();
		   base.Load();
	   }
	   private void CreatePauseMenu() {
		   _pauseMainMenu = new PauseMainMenu();
		   _pauseMainMenu.Load();
		   _pauseMainMenu.OnSelectResume += Resume;
		   _pauseMainMenu.OnSelectHelp += ShowHelp;
		   _pauseMainMenu.OnSelectOptions += ShowOptionMenu;
		   _pauseMainMenu.OnSelectExit += ConfirmExit;
		   _pauseMainMenu.OnSelectRestart += ConfirmRestart;
	   }
	   private void CreatePauseOption() {
		   _pauseOptionMenu = new PauseOptionMenu();
		   _pauseOptionMenu.Load();
		   _pauseOptionMenu.OnSelectBackMainMenu += ShowMainMenu;
	   }
	   private void CreatePauseHelp() {
		   _pauseHelpMenu = new PauseHelpMenu();
		   _pauseHelpMenu.Load();
		   _pauseHelpMenu.OnSelectBack += ShowMainMenu;


	   }
	   private void CreatePauseConfirmExit() {
		   _pauseConfirmExit = new PauseConfirmExit();
		   _pauseConfirmExit.Load();
		   // The confirm dialogs start hidden, unlike the other sub-menus.
		   _pauseConfirmExit.Hide();
		   _pauseConfirmExit.OnSelectCancel += ActiveShowMainMenu;
	   }
	   private void CreatePauseConfirmRestart() {
		   _pauseConfirmRestart = new PauseConfirmRestart();
		   _pauseConfirmRestart.Load();
		   _pauseConfirmRestart.Hide();
		   _pauseConfirmRestart.OnSelectCancel += ActiveShowMainMenu;
	   }
	   private void Resume() {
		   _pause.ResumeGame();
	   }
	   /// <summary>
	   /// The sub-menus exist only after Load, so the manager must be loaded before it is added to
	   /// the world.
	   /// </summary>
	   public override void ExecuteAfterAdditionRoutine() {
		   B2Engine.Instance.GameWorld.Add(_pauseMainMenu);
		   B2Engine.Instance.GameWorld.Add(_pauseOptionMenu);
		   B2Engine.Instance.GameWorld.Add(_pauseHelpMenu);
		   B2Engine.Instance.GameWorld.Add(_pauseConfirmExit);
		   B2Engine.Instance.GameWorld.Add(_pauseConfirmRestart);
		   base.ExecuteAfterAdditionRoutine();
	   }
	   /// <summary>
	   /// Mirrors the addition, so no sub-menu outlives the manager in the world.
	   /// </summary>
	   public override void ExecuteAfterRemovalRoutine() {
		   B2Engine.Instance.GameWorld.Remove(_pauseMainMenu);
		   B2Engine.Instance.GameWorld.Remove(_pauseOptionMenu);
		   B2Engine.Instance.GameWorld.Remove(_pauseHelpMenu);
		   B2Engine.Instance.GameWorld.Remove(_pauseConfirmExit);
		   B2Engine.Instance.GameWorld.Remove(_pauseConfirmRestart);
		   base.ExecuteAfterRemovalRoutine();
	   }
   }
}
