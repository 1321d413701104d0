/*
 * Builds the profile selection menu from three paper options laid out 250 units apart, each wired
 * to the same highlight handler. When an option is highlighted, the handler turns the option's
 * name into a ProfileID, tells the owning scene which profile is highlighted and moves the hand
 * cursor onto that option. The cursor is a separate object that the menu adds to and removes from
 * the game world along with itself.
 */
using System.Collections.Generic;
using ElsaLio.UI;
using ElsaLio.Core;
using Microsoft.Xna.Framework;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using ElsaLio.Graphics;
using TAGWData.Profile;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class ProfileMenu : B2Menu
    {
        private B2Object _profileIndicator;

        private ProfileScene _profileScene;


        public ProfileMenu(ProfileScene profileScene)
        {
            _profileScene = profileScene;
        }


        public override void Load()
        {
            // Created before the options because their highlight handler moves it.
            _profileIndicator = new B2Object();
            _profileIndicator.LoadTexture("Common/handcursor");
            _profileIndicator.SetSize(270, 320);
            _profileIndicator.SetLayer(0.95f);

            // First Profile
            B2Option profileOption1 = new B2Option();
            profileOption1.LoadTexture("Profile/profilepaper");
            profileOption1.SetSize(205, 325);
            profileOption1.SetLayer(0.96f);
            // Only the first option is explicitly set Highlighted here; the others keep whatever
            // default status B2Option gives them.
            profileOption1.SetPosition(3100, 355);
            profileOption1.Name = "Profile1";
            profileOption1.OnHighlight += ChangeHighlightedProfile;
            // The handler is attached before the status is set, so if setting Highlighted raises
            // OnHighlight, the scene and cursor already point at the first profile.
            profileOption1.SetStatus(OptionStatus.Highlighted);

            AddOption(profileOption1);

            // Second Profile
            B2Option profileOption2 = new B2Option();
            profileOption2.LoadTexture("Profile/profilepaper");
            profileOption2.SetSize(205, 325);
            profileOption2.SetLayer(0.96f);
            profileOption2.SetPosition(3350, 355);
            profileOption2.Name = "Profile2";
            profileOption2.OnHighlight += ChangeHighlightedProfile;

            AddOption(profileOption2);

            // Third Profile
            B2Option profileOption3 = new B2Option();
            profileOption3.LoadTexture("Profile/profilepaper");
            profileOption3.SetSize(205, 325);
            profileOption3.SetLayer(0.96f);
            profileOption3.SetPosition(3600, 355);
            profileOption3.Name = "Profile3";
            profileOption3.OnHighlight += ChangeHighlightedProfile;

            AddOption(profileOption3);

            base.Load();
        }

        private void ChangeHighlightedProfile(B2Option option)
        {
            // Unrecognised names fall through to the default and select profile One.
            ProfileID profileID = ProfileID.One;
            switch (option.Name)
            {
                case "Profile1": profileID = ProfileID.One; break;
                case "Profile2": profileID = ProfileID.Two; break;
                case "Profile3": profileID = ProfileID.Three; break;
                default: break;
            }

            _profileScene.SetHighlightedProfile(profileID);
            // The cursor takes the option's own position, so it sits over the highlighted paper.
            _profileIndicator.SetPosition(option.GetPosition());
        }


        public override void ExecuteAfterAdditionRoutine()
        {
            // The cursor lives in the game world on its own, so it must be added and removed
            // alongside the menu.
            B2Engine.Instance.GameWorld.Add(_profileIndicator);

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_profileIndicator);

            base.ExecuteAfterRemovalRoutine();
        }
    }
}
