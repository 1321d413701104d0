/*
 * Keeps the game's one shared configuration record (three profile slots and the last logged-in
 * slot) along with in-memory gameplay choices, and serves lookups into content lists. Load reads
 * "config.sav" from the "Saves" container, or builds an empty three-slot record if anything
 * throws. In both cases it then picks a logged profile in its finally block and raises OnLoaded.
 * Save writes the same record back and reports success or failure through OnSaved instead of
 * throwing. All profile members index the profiles array by the ProfileID value cast to int, so
 * Load has to run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElsaLio.Core;
using ElsaLio.Save;

using Microsoft.Xna.Framework.Storage;

using TAGWData.GlobalConfig;
using TAGWData.Levels;

using TAGWData.Profile;
using TAGWData.Language;
using TAGWData.Clients;
using TAGWData.Components;
using TAGWData.Bosses;
using TAGWData.Request;
using TAGWData.Medals;

using TheAmazingGoblinsWorkshop.InGame;

namespace TheAmazingGoblinsWorkshop.GameConfig {
    #region Global Config singleton class
    ///<summary>
    ///The GlobalConfig static class allows access to
    ///the Global Config attributes like Gold, Silver, Copper,
    ///Logged Profile, etc.
    ///Al relevant operations to the global config file are
    ///done here
    ///</summary>
    public class GlobalConfig {

        #region Global Config instance
        /// <summary>
        /// Created eagerly when the class is first used; the constructor is private, so Instance is
        /// the only way in.
        /// </summary>
        private static GlobalConfig _instance = new GlobalConfig();
        #endregion

        #region Hidden constructor for singleton
        private GlobalConfig() {
        }
        #endregion

        #region Saving and loading config file method and events
        /// <summary>
        /// Raised at the end of Save with true on success or false after an exception.
        /// </summary>
        public event SaveFinishedHandler OnSaved;
        /// <summary>
        /// Raised from Load's finally block, so it fires after both a good read and the fallback.
        /// </summary>
        public event LoadFinishedHandler OnLoaded;
        #endregion

        #region Global Config attributes
        /// <summary>
        /// The serialized record that Save writes; it stays null until Load has run.
        /// </summary>
        private GlobalConfigData _configData;
        #endregion

        #region Gameplay attributes
        /// <summary>
        /// Gameplay state lives outside _configData, so Save never writes it.
        /// </summary>
        private GameMode _gameMode;
        private LevelData _currentLevel;
        #endregion

        #region Variables attributes
        /// <summary>
        /// Starts at slot One and is replaced by LoadProfile or LogProfile.
        /// </summary>
        private ProfileID _loggedProfile = ProfileID.One;
        #endregion

        #region Load and save methods
        ///<summary>
        ///Load data from file
        ///</summary>
        public void Load() {
            try {
                StorageContainer container = B2Engine.Instance.Storage.GetContainer(
                    "Saves", B2ContainerParameters.Create());
                _configData = B2Engine.Instance.Storage.LoadData<GlobalConfigData>(
                    "config.sav",
                    container);
            } catch (Exception) {
                // Any failure, whether a missing file or a failed read, replaces the record with
                // an empty one whose slots are all null.
                CreateNewConfigData();
            }
            finally {
                // Runs after both the normal and the fallback path, so an empty record still gets
                // a logged profile.
                LoadProfile();
                if (OnLoaded != null) OnLoaded();
            }
        }

        /// <summary>
        /// Keeps the stored last profile if its slot is filled; otherwise it takes the first filled
        /// slot. Example: last is slot 2 but that slot is empty, slot 0 is empty and slot 1 is
        /// filled, so the logged profile becomes (ProfileID)1. The stored lastLoggedProfile is left
        /// unchanged on this fallback.
        /// </summary>
        private void LoadProfile() {
            _loggedProfile = _configData.lastLoggedProfile;
            if (_configData.profiles[(int)_loggedProfile] == null) {
                // Fixed at three, matching the array size made in CreateNewConfigData.
                for (int i = 0; i < 3; i++) {
                    if (_configData.profiles[i] != null) {
                        _loggedProfile = (ProfileID)i;
                        return;
                    }
                }
                _loggedProfile = ProfileID.One;
                // The automatic profile exists only in memory until the next Save.
                _configData.profiles[0] = CreateFirstProfile();
            }
        }

        ///<summary>
        ///Save data to file
        ///</summary>
        public void Save() {
            // Exceptions are caught, printed to the console and reported as false; callers never
            // see them thrown.
            try {
                StorageContainer container = B2Engine.Instance.Storage.GetContainer(
                    "Saves", B2ContainerParameters.Create());
                B2Engine.Instance.Storage.SaveData("config.sav",
                    _configData,
                    container,
                    true);
                if (OnSaved != null) OnSaved(true);
            } catch (Exception exception) {
                Console.WriteLine("Error while saving game: " + exception.Message);
                if (OnSaved != null) OnSaved(false);
            }
        }
        #endregion

        #region Profile relevant methods
        ///<summary>
        ///Check if a profile slot is empty
        ///</summary>
        public bool IsProfileSlotEmpty(ProfileID profileID) {
            return _configData.profiles[(int)profileID] == null;
        }

        ///<summary>
        ///Get profile data in a certain slot
        ///</summary>
        public ProfileData GetProfile(ProfileID profileID) {
            // Returns the stored entry, which is null for an empty slot.
            if (IsProfileSlotEmpty(profileID)) return null;
            return _configData.profiles[(int)profileID];
        }

        ///<summary>
        ///Load a profile
        ///</summary>
        public void LogProfile(ProfileID profileID) {
            // An empty slot is ignored silently. Otherwise the stored last profile is updated too,
            // so the choice survives a Save and the next Load.
            if (IsProfileSlotEmpty(profileID)) return;
            _loggedProfile = profileID;
            _configData.lastLoggedProfile = profileID;
        }

        /// <summary>
        /// Count the number of profiles saved
        /// </summary>
        /// <returns>number of profile saved</returns>
        public int CountProfiles() {
            // Counts the three fixed slots; the result ranges from 0 to 3.
            int count = 0;
            if (_configData.profiles[0] != null) count++;
            if (_configData.profiles[1] != null) count++;
            if (_configData.profiles[2] != null) count++;
            return count;
        }

        ///<summary>
        ///Creates a new config file
        ///</summary>
        private void CreateNewConfigData() {
            GlobalConfigData config = new GlobalConfigData();
            // All three slots start null, which makes LoadProfile create the automatic first
            // profile.
            config.profiles = new ProfileData[3];
            config.lastLoggedProfile = ProfileID.One;
            _configData = config;
        }

        ///<summary>
        ///Create the first profile 
        ///</summary>
        private ProfileData CreateFirstProfile() {
            // Flagged automaticallyCreated and given the first entry of the languages list loaded
            // from content.
            ProfileData profile = new ProfileData();
            profile.name = "UN";
            profile.automaticallyCreated = true;
            profile.campaignLevels = new List<LevelProgress>();
            profile.tutorialPlayed = false;
            profile.soundData = new TAGWData.Sound.SoundData();
            ExistingLanguages languages = B2Engine.Instance.Content.Load<ExistingLanguages>("Languages/existinglanguages");
            profile.language = languages.languages[0];

            return profile;
        }

        ///<summary>
        ///Register a new Profile
        ///</summary>
        public void CreateNewProfile(string profileName, ProfileID profileID) {
            // Overwrites whatever the slot already holds and does not log the new profile in.
            ProfileData profile = new ProfileData();
            profile.name = profileName;
            profile.tutorialPlayed = false;
            profile.campaignLevels = new List<LevelProgress>();
            profile.soundData = new TAGWData.Sound.SoundData();
            // LoggedProfile is null when the logged slot is empty, for example after it was
            // deleted. In that case the language falls back to the first listed one.
            if (LoggedProfile != null)
                profile.language = CurrentLanguage;
            else {
                ExistingLanguages languages = B2Engine.Instance.Content.Load<ExistingLanguages>("Languages/existinglanguages");
                profile.language = languages.languages[0];
            }
            _configData.profiles[(int)profileID] = profile;
        }

        ///<summary>
        ///Delete a profile
        ///</summary>
        public void DeleteProfile(ProfileID profileID) {
            if (IsProfileSlotEmpty(profileID)) return;
            // _loggedProfile is not changed here, so deleting the logged slot makes LoggedProfile
            // return null until LogProfile picks another slot.
            _configData.profiles[(int)profileID] = null;
        }
        #endregion

        #region Game Objects Methods
        /// <summary>
        /// The lookups below ask the content manager for the list on each call (it loads it once)
        /// and return null when no entry has the given id.
        /// </summary>
        public ClientData GetClientData(ClientID clientID) {
            ExistingClients existingClients = B2Engine.Instance.Content.Load<ExistingClients>("Client/existingclients");
            // Linear scan; if two entries share an id, the first one wins.
            foreach (ClientData clientData in existingClients.clients)
                if (clientData.id == clientID) return clientData;
            return null;
        }

        public ComponentData GetComponentData(ComponentID componentID) {
            ExistingComponents existingComponents = B2Engine.Instance.Content.Load<ExistingComponents>("Components/existingcomponents");
            foreach (ComponentData componentData in existingComponents.components)
                if (componentData.id == componentID) return componentData;
            return null;
        }

        public BossData GetBossData(BossID bossID) {
            ExistingBosses existingBosses = B2Engine.Instance.Content.Load<ExistingBosses>("Boss/existingbosses");
            foreach (BossData bossData in existingBosses.bosses)
                if (bossData.id == bossID) return bossData;
            return null;
        }

        public RequestData GetRequestData(RequestID requestID) {
            ExistingRequests existingRequests = B2Engine.Instance.Content.Load<ExistingRequests>("Requests/existingrequests");
            foreach (RequestData requestData in existingRequests.requests)
                if (requestData.id == requestID) return requestData;
            return null;
        }

        public MedalData GetMedalData(MedalID medalID) {
            ExistingMedals existingMedals = B2Engine.Instance.Content.Load<ExistingMedals>("Medals/existingmedals");
            foreach (MedalData medalData in existingMedals.medals)
                if (medalData.id == medalID) return medalData;
            return null;
        }

        #endregion

        #region Sets and Gets
        public static GlobalConfig Instance {
            get { return _instance; }
        }

        public ProfileData LoggedProfile {
            // Null when the logged slot is empty.
            get { return _configData.profiles[(int)_loggedProfile]; }
        }

        public LanguageData CurrentLanguage {
            // Needs a filled logged slot; on an empty one the null dereference throws.
            get { return LoggedProfile.language; }
        }

        public GameMode GameMode {
            get { return _gameMode; }
            set { _gameMode = value; }
        }

        public LevelData CurrentLevel {
            get { return _currentLevel; }
            set { _currentLevel = value; }
        }
        #endregion

    }
    #endregion

}
