/*
 * Builds the title-screen menu: a cabinet sprite holding five selectable options, one disabled
 * placeholder, and a hand cursor that follows the highlighted option. Each option's sprite sheet
 * holds a highlight frame at x 0 and an enabled frame at x 388, and the highlight and enable
 * handlers choose the frame by the option's Name. Selecting an option raises the matching public
 * event, which leaves screen changes to subscribers. Option textures depend on the logged
 * profile's language, so the global configuration must be loaded before Load runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.UI;
using ElsaLio.Util;
using ElsaLio.Input;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class MainMenu : B2Menu
    {
        //Rectangle
        private readonly Rectangle _quickPlayHighlightRectangle = new Rectangle(0, 0, 322, 130);
        private readonly Rectangle _quickPlayEnableRectangle = new Rectangle(388, 0, 322, 130);

        private readonly Rectangle _campaignHighlightRectangle = new Rectangle(0, 0, 329, 120);
        private readonly Rectangle _campaignEnableRectangle = new Rectangle(388, 0, 329, 120);

        private readonly Rectangle _creditsHighlightRectangle = new Rectangle(0, 0, 351, 107);
        private readonly Rectangle _creditsEnableRectangle = new Rectangle(388, 0, 351, 107);

        private readonly Rectangle _exitHighlightRectangle = new Rectangle(0, 0, 357, 132);
        private readonly Rectangle _exitEnableRectangle = new Rectangle(388, 0, 357, 132);

        private readonly Rectangle _optionsHighlightRectangle = new Rectangle(0, 0, 338, 107);
        private readonly Rectangle _optionsEnableRectangle = new Rectangle(388, 0, 338, 107);

        //Events
        public event OptionSelectedHandler OnSelectQuickplay;
        public event OptionSelectedHandler OnSelectExit;
        public event OptionSelectedHandler OnSelectCredits;
        public event OptionSelectedHandler OnSelectOptions;
        public event OptionSelectedHandler OnSelectCampaign;
        
        //Components
        private B2Object _indicator;
        /// <summary>
        /// The Name given to each of these must match a case in the two rectangle switches.
        /// </summary>
        private B2Option _quickPlay, _campaign, _options, _credits, _exit;
        
        public override void Load()
        {
            LoadTexture("MainMenuScene/cabinet");
            SetSize(700, 800);
            SetPosition(2415f, 410f);
            // Layers are 0.98 for the cabinet, 0.97 for the options and 0.96 for the cursor, and
            // the cursor keeps X 2400 while only its Y follows the highlighted option.
            SetLayer(0.98f);

            _indicator = new B2Object();
            _indicator.LoadTexture("Common/handcursor");
            _indicator.SetSize(270, 320);
            // Starts at Y 120, the same Y as Quick Play, which begins highlighted.
            _indicator.SetPosition(2400f, 120f);
            _indicator.SetLayer(0.96f);

            _quickPlay = new B2Option();
            _quickPlay.SetPosition(2293f, 120f);
            _quickPlay.SetSize(322f, 130f);
            _quickPlay.SetLayer(0.97f);
            // Only Quick Play begins highlighted, so it starts on its highlight frame while the
            // rest start on enable frames.
            _quickPlay.Status = OptionStatus.Highlighted;
            _quickPlay.OnHighlight += ChangeToHighlightRectangle;
            _quickPlay.OnEnable += ChangeToEnableRectangle;
            _quickPlay.SourceRectangle = _quickPlayHighlightRectangle;
            _quickPlay.OnSelect += StartQuickplay;
            // The Name drives the frame lookup in ChangeToHighlightRectangle and
            // ChangeToEnableRectangle.
            _quickPlay.Name = "Quickplay";
            AddOption(_quickPlay);

            _campaign = new B2Option();
            _campaign.SetPosition(2290f, 207f);
            _campaign.SetSize(329, 120);
            _campaign.SetLayer(0.97f);
            _campaign.OnHighlight += ChangeToHighlightRectangle;
            _campaign.OnEnable += ChangeToEnableRectangle;
            _campaign.SourceRectangle = _campaignEnableRectangle;
            _campaign.OnSelect += StartCampaign;
            _campaign.Name = "Campaign";
            AddOption(_campaign);

            _options = new B2Option();
            _options.SetPosition(2285f, 293f);
            _options.SetSize(338, 107);
            _options.SetLayer(0.97f);
            _options.OnHighlight += ChangeToHighlightRectangle;
            _options.OnEnable += ChangeToEnableRectangle;
            _options.SourceRectangle = _optionsEnableRectangle;
            _options.OnSelect += ShowOptions;
            _options.Name = "Options";
            AddOption(_options);

            // Has no name, handlers or localized texture; it is disabled and only fills the slot
            // at Y 388 between Options and Credits.
            B2Option achievementsOption = new B2Option();
            achievementsOption.LoadTexture("MainMenuScene/gizmooption");
            achievementsOption.SetPosition(2281f, 388);
            achievementsOption.SetSize(342f, 96f);
            achievementsOption.SetLayer(0.97f);
            achievementsOption.Status = OptionStatus.Disabled;
            AddOption(achievementsOption);

            _credits = new B2Option();
            _credits.SetPosition(2279f, 492f);
            _credits.SetSize(351f, 101f);
            _credits.SetLayer(0.97f);
            _credits.OnHighlight += ChangeToHighlightRectangle;
            _credits.OnEnable += ChangeToEnableRectangle;
            _credits.OnSelect += ShowCredits;
            _credits.SourceRectangle = _creditsEnableRectangle;
            _credits.Name = "Credits";
            AddOption(_credits);

            _exit = new B2Option();
            _exit.SetPosition(2272f, 592f);
            _exit.SetSize(357f, 132f);
            _exit.SetLayer(0.97f);
            _exit.OnHighlight += ChangeToHighlightRectangle;
            _exit.OnEnable += ChangeToEnableRectangle;
            _exit.OnSelect += ExitGame;
            _exit.SourceRectangle = _exitEnableRectangle;
            _exit.Name = "Exit";
            AddOption(_exit);

            // Runs after all five named options exist, because it loads a texture into each one.
            LoadOptionsTextures();

            base.Load();
        }

        /// <summary>
        /// Loads each named option's sheet from a folder for the logged profile's language, and
        /// being public it can be rerun to switch language textures. For the abbreviation "en",
        /// Quick Play loads "MainMenuScene/en/quickplayoption".
        /// </summary>
        public void LoadOptionsTextures()
        {
            String abbrev = GameConfig.GlobalConfig.Instance.LoggedProfile.language.abbreviation;
            _quickPlay.LoadTexture("MainMenuScene/" + abbrev + "/quickplayoption");
            _campaign.LoadTexture("MainMenuScene/" + abbrev + "/campaignoption");
            _exit.LoadTexture("MainMenuScene/" + abbrev + "/exitoption");
            _credits.LoadTexture("MainMenuScene/" + abbrev + "/creditsoption");
            _options.LoadTexture("MainMenuScene/" + abbrev + "/optionsoption");
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            // The cursor is not an option of this menu, so it is put into the game world
            // separately here and taken out in the removal routine.
            B2Engine.Instance.GameWorld.Add(_indicator);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_indicator);
            base.ExecuteAfterRemovalRoutine();
        }

        /// <summary>
        /// Each selection handler ignores the option and forwards to its event, and with no
        /// subscriber nothing happens.
        /// </summary>
        private void StartQuickplay(B2Option option)
        {
            if (OnSelectQuickplay != null)
                OnSelectQuickplay();
        }

        private void StartCampaign(B2Option option)
        {
            if (OnSelectCampaign != null)
                OnSelectCampaign();
        }

        private void ShowCredits(B2Option option)
        {
            if (OnSelectCredits != null)
                OnSelectCredits();
        }

        private void ShowOptions(B2Option option)
        {
            if (OnSelectOptions != null)
                OnSelectOptions();
        }

        private void ExitGame(B2Option option)
        {
            if (OnSelectExit != null)
                OnSelectExit();
        }
        
        /// <summary>
        /// Switches the option to its highlight frame and moves the cursor to the option's Y,
        /// keeping the cursor's X. An unknown Name keeps the current frame, but the cursor still
        /// moves.
        /// </summary>
        private void ChangeToHighlightRectangle(B2Option option)
        {
            switch (option.Name)
            {
                case "Quickplay":
                    option.SourceRectangle = _quickPlayHighlightRectangle;
                    break;
                case "Campaign":
                    option.SourceRectangle = _campaignHighlightRectangle;
                    break;
                case "Options":
                    option.SourceRectangle = _optionsHighlightRectangle;
                    break;
                case "Credits":
                    option.SourceRectangle = _creditsHighlightRectangle;
                    break;
                case "Exit":
                    option.SourceRectangle = _exitHighlightRectangle;
                    break;
            }

            _indicator.SetPosition(_indicator.GetPosition().X, option.GetPosition().Y);
        }

        /// <summary>
        /// Returns the option to its enable frame and leaves the cursor where the next highlight
        /// will put it.
        /// </summary>
        private void ChangeToEnableRectangle(B2Option option)
        {
            switch (option.Name)
            {
                case "Quickplay":
                    option.SourceRectangle = _quickPlayEnableRectangle;
                    break;
                case "Campaign":
                    option.SourceRectangle = _campaignEnableRectangle;
                    break;
                case "Options":
                    option.SourceRectangle = _optionsEnableRectangle;
                    break;
                case "Credits":
                    option.SourceRectangle = _creditsEnableRectangle;
                    break;
                case "Exit":
                    option.SourceRectangle = _exitEnableRectangle;
                    break;
            }
        }
    }

}
