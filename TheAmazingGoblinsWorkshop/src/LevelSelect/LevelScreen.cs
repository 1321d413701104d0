/*
 * Lets the player pick a campaign level. One boss is shown at a time from a scroll loaded from
 * content, and each boss has its own paged scroll of level names. Four rows show names, stamps and
 * scores taken from the logged profile, and a feather marker glides to the highlighted row; a boss
 * with no levels shows a lock instead. Load builds the scene and then runs CreateScrolls,
 * CreateLevels and ChangeContent in that order, because each step uses objects made by the one
 * before. Key presses only arrive once the opening routine registers the screen as a keyboard
 * observer, which on a profile's first visit waits for the tutorial warning to close.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Graphics;
using ElsaLio.UI;
using ElsaLio.Modifier;

using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.InGame;
using TheAmazingGoblinsWorkshop.Title;
using TheAmazingGoblinsWorkshop.Loading;

using TAGWData.Bosses;
using TAGWData.Profile;

using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.LevelSelect {
    public class LevelScreen : B2Screen, IB2KeyboardObserver {

        /// <summary>
        /// The Lenght given to each boss's level scroll in CreateScrolls; the per-row arrays are
        /// indexed by shown position, so they are this long too.
        /// </summary>
        private const int LevelsPerPage = 4;
        /// <summary>
        /// Length in seconds of every arrow scale step and every feather move.
        /// </summary>
        private const float AnimationDuration = 0.2f;

        /// <summary>
        /// Only one boss is shown at a time (Lenght 1). Its highlighted element picks the scroll in
        /// _bossLevels that every level method works on.
        /// </summary>
        private B2Scroll<BossData> _bosses;
        private B2Object _bossInfo;
        private B2ScaleModifier _leftScaleModifier;
        private B2ScaleModifier _rightScaleModifier;
        private B2Object _lock;
        /// <summary>
        /// Each boss keeps its own level scroll, so each boss remembers its own highlight and page
        /// while the player flips between bosses.
        /// </summary>
        private Dictionary<BossID, B2Scroll<String>> _bossLevels;
        /// <summary>
        /// Row arrays are indexed by position on the page and are shared by every boss;
        /// AdjustLevelNames refills them.
        /// </summary>
        private B2Object[] _levelNames;
        private B2Object[] _stampSpaces;
        private B2Object[] _stamps;
        private B2Label[] _scores;
        /// <summary>
        /// Moves the feather to 180 pixels left of the highlighted row's name.
        /// </summary>
        private B2PositionModifier _featherModifier;

        private TutorialWarning _tutorialWarning;

        /// <summary>
        /// Position of the highlighted level within the shown page, from 0 to LevelsPerPage - 1. It
        /// picks the _levelNames entry the feather points to, so it must change whenever the
        /// scroll's highlight does.
        /// </summary>
        private int _highlightedRow = 0;

        protected B2Scroll<String> ActiveLevelScroll {
            get { return _bossLevels[_bosses.GetHighlightedElement().id]; }
        }

        public override void Load() {

            // Sounds are loaded here and released in Unload, and every key handler plays cues from
            // them.
            LevelSounds.Instance.Load();

            //Background
            B2Object background = new B2Object();
            background.LoadTexture("LevelScreen/background");
            background.SetSize(1280, 720);
            background.SetPosition(640, 360);
            background.SetLayer(0.99f);
            AddObject(background);

            //Arrows
            B2Object leftArrow = new B2Object();
            leftArrow.LoadTexture("Common/leftArrow");
            leftArrow.SetSize(50, 70);
            leftArrow.SetPosition(80, 100);
            leftArrow.SetLayer(0.98f);

            AddObject(leftArrow);

            B2Object rightArrow = new B2Object();
            rightArrow.LoadTexture("Common/rightArrow");
            rightArrow.SetSize(50, 70);
            rightArrow.SetPosition(1200, 100);
            rightArrow.SetLayer(0.98f);
            AddObject(rightArrow);

            //Feather
            B2Object feather = new B2Object();
            feather.LoadTexture("LevelScreen/feather");
            feather.SetSize(200, 200);
            feather.SetLayer(0.89f);
            feather.SpriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            AddObject(feather);

            _featherModifier = new B2PositionModifier(EaseType.Linear);
            _featherModifier.SetOwner(feather);

            _lock = new B2Object();
            _lock.LoadTexture("Common/lock");
            _lock.SetSize(80, 80);
            _lock.SetPosition(640, 550);
            _lock.SetLayer(0.98f);
            _lock.Hide();

            AddObject(_lock);

            //Common Title
            B2Object selectLevelsTitle = new B2Object();
            // The title texture is picked by the current language abbreviation, like the boss info
            // and level name textures.
            selectLevelsTitle.LoadTexture("LevelScreen/"+GlobalConfig.Instance.CurrentLanguage.abbreviation+"/buttons");
            selectLevelsTitle.SetSize(600, 120);
            selectLevelsTitle.SetPosition(640, 70);
            selectLevelsTitle.SetLayer(0.8f);
            AddObject(selectLevelsTitle);

            _leftScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _leftScaleModifier.SetOwner(leftArrow);

            _rightScaleModifier = new B2ScaleModifier(EaseType.Linear);
            _rightScaleModifier.SetOwner(rightArrow);

            _tutorialWarning = new TutorialWarning();
            AddObject(_tutorialWarning);

            // CreateLevels places the feather, so _featherModifier must exist first, and it reads
            // _bossLevels from CreateScrolls. ChangeContent then fills the rows made by
            // CreateLevels.
            CreateScrolls();
            CreateLevels();
            ChangeContent();

            base.Load();
        }

        public override void Unload() {
            LevelSounds.Instance.Unload();
            base.Unload();
        }

        private void CreateScrolls() {
            _bosses = new B2Scroll<BossData>();
            _bosses.Lenght = 1;

            _bossInfo = new B2Object();
            _bossInfo.SetSize(930, 350);
            _bossInfo.SetPosition(640, 280);
            _bossInfo.SetLayer(0.98f);
            AddObject(_bossInfo);

            _bossLevels = new Dictionary<BossID, B2Scroll<string>>();

            // Boss order and level names come from the loaded content, and a level's index in its
            // boss's list is the number compared with profile progress.
            ExistingBosses existingBosses = B2Engine.Instance.Content.Load<ExistingBosses>("Boss/existingbosses");

            int counter = 0;
            foreach(BossData bossData in existingBosses.bosses) {
                _bosses.AddElement(bossData);
                // CurrentLevel is null-checked before it is read. Without a current level the
                // scroll keeps its default highlight; with one, the boss of the last played level
                // is shown again.
                if (GlobalConfig.Instance.CurrentLevel != null)
                    if (bossData.id == GlobalConfig.Instance.CurrentLevel.boss)
                        _bosses.SetHighlighted(counter);

                B2Scroll<String> levelScroll = new B2Scroll<string>();
                levelScroll.Lenght = LevelsPerPage;
                foreach(String name in bossData.levels) {
                    levelScroll.AddElement(name);
                }

                // Dictionary.Add throws if two bosses share an id.
                _bossLevels.Add(bossData.id, levelScroll);
                counter++;
            }

            HighlightLastValidLevel();
        }

        /// <summary>
        /// The highlighted boss's scroll pages to its last valid level, and the row is that level's
        /// place on the page.
        /// </summary>
        private void HighlightLastValidLevel() {
            // GetLastValidLevel returns a level index for the highlighted boss, so the scroll
            // jumps to the furthest unlocked level.
            _bossLevels[_bosses.GetHighlightedElement().id].SetHighlighted(GetLastValidLevel());
            _highlightedRow = _bossLevels[_bosses.GetHighlightedElement().id].GetHighlightedIndexPosition();
        }

        private void CreateLevels() {
            _levelNames = new B2Object[LevelsPerPage];
            _stampSpaces = new B2Object[LevelsPerPage];
            _stamps = new B2Object[LevelsPerPage];
            _scores = new B2Label[LevelsPerPage];

            // The seed is the milliseconds part of the game time (0 to 999), so stamp offsets
            // change between visits.
            Random random = new Random(B2Engine.Instance.GameTime.TotalGameTime.Milliseconds);

            Vector2 firstLevelPosition = new Vector2(465, 470);
            int ySeparation = 70;
            // Row i sits at y = 470 + 70i, so the four rows are at 470, 540, 610 and 680. Stamp
            // spaces are 500 pixels right of the names and scores 250 pixels right.
            for(int i = 0; i < LevelsPerPage; i++) {

                //Level Names
                _levelNames[i] = new B2Object();
                _levelNames[i].SetPosition(firstLevelPosition.X, firstLevelPosition.Y + i*ySeparation);
                _levelNames[i].SetSize(350, 30);
                _levelNames[i].SetLayer(0.97f);
                _levelNames[i].SetColor(255, 255, 255, 177);
                // The feather starts at the first row's name; AdjustLevelNames then moves it to
                // the highlighted row.
                if (i == 0)
                    _featherModifier.Owner.SetPosition(firstLevelPosition);

                AddObject(_levelNames[i]);

                //Stamps
                _stampSpaces[i] = new B2Object();
                _stampSpaces[i].LoadTexture("LevelScreen/stampspace");
                _stampSpaces[i].SetPosition(firstLevelPosition.X + 500, firstLevelPosition.Y + i * ySeparation);
                _stampSpaces[i].SetSize(70, 60);
                _stampSpaces[i].SetLayer(0.97f);
                _stampSpaces[i].Hide();

                AddObject(_stampSpaces[i]);

                _scores[i] = new B2Label();
                _scores[i].LoadFont("LevelScreen/scorefont");
                _scores[i].SetPosition(firstLevelPosition.X + 250, firstLevelPosition.Y + i * ySeparation);
                _scores[i].SetLayer(0.97f);
                _scores[i].Hide();
                _scores[i].SetColor(90, 30, 5);
                AddObject(_scores[i]);

                //Actual Stamps
                int xDelta = random.Next(-10, 10);
                int yDelta = random.Next(-10, 10);
                // For row 0, Next(0, 0) returns 0, so only lower rows get a tilt; row 3 gets -3 to
                // 2.
                int rotDelta = random.Next(-i, i);
                _stamps[i] = new B2Object();
                _stamps[i].LoadTexture("LevelScreen/stamp");
                _stamps[i].SetPosition(firstLevelPosition.X + 500 + xDelta, firstLevelPosition.Y + i * ySeparation + yDelta);
                _stamps[i].SetSize(60, 60);
                _stamps[i].SetRotation(rotDelta);
                _stamps[i].SetLayer(0.96f);
                _stamps[i].Hide();

                AddObject(_stamps[i]);
            }

            // Fills the rows for the boss highlighted by CreateScrolls.
            AdjustLevelNames();
        }

        /// <summary>
        /// Resets all rows before a repaint, so rows beyond a short last page stay hidden and dim
        /// at alpha 177. Score labels are emptied, not hidden.
        /// </summary>
        private void ClearLevels() {
            foreach (B2Object levelName in _levelNames) {
                levelName.Hide();
                levelName.Texture = null;
                levelName.SetColor(255, 255, 255, 177);
            }
            foreach (B2Object stampSpace in _stampSpaces)
                stampSpace.Hide();
            foreach (B2Object stamp in _stamps)
                stamp.Hide();
            foreach (B2Label score in _scores)
                score.Text = String.Empty;
        }

        /// <summary>
        /// Repaints the visible page. Rows get stamps and scores by the level number they show (the
        /// page's first level plus the row), compared against level numbers from the profile.
        /// </summary>
        private void AdjustLevelNames() {
            ClearLevels();
            
            B2Scroll<String> levels = _bossLevels[_bosses.GetHighlightedElement().id];
            List<String> names = levels.GetShownElements();
            // Number of the page's first level: the highlighted index minus its place on the page.
            // For example, index 6 at position 2 gives 4, so the rows show levels 4 to 7.
            int first = levels.GetHighlightedIndex() - levels.GetHighlightedIndexPosition();
            int counter = 0;
            String lang = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            int lastValid = GetLastValidLevel();
            int lastCompleted = GetLastCompletedLevel();
            foreach (String name in names) {
                String boss = _bosses.GetHighlightedElement().assetName;
                _levelNames[counter].LoadTexture("Levels/" + boss + "/" + lang + "/" + name);
                _levelNames[counter].Show();
                _stampSpaces[counter].Show();
                // lastCompleted is -1 when the boss has no progress, so no row gets a stamp or
                // score.
                if (first + counter <= lastCompleted) {
                    _stamps[counter].Show();
                    _scores[counter].Show();
                    _scores[counter].Text = GetScoreFromLevel(first + counter).ToString();
                }
                // Rows up to the last unlocked level are drawn fully opaque; later rows keep the
                // dim alpha from ClearLevels.
                if(first + counter <= lastValid)
                    _levelNames[counter].SetColor(255, 255, 255, 255);
                counter++;
            }

            _featherModifier.Start(_levelNames[_highlightedRow].GetPosition() - 180 * Vector2.UnitX, TimeSpan.FromSeconds(AnimationDuration));
        }

        #region Movements

        /// <summary>
        /// Acts on released keys. Each key is checked on its own, so several actions can run in one
        /// update. Level keys and Enter are ignored for a boss with no levels, whose scroll is
        /// empty.
        /// </summary>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard) {

            List<B2Keys> releasedKeys = keyboard.GetReleasedKeys();

            if (releasedKeys.Contains(B2Keys.Left)) {
                LevelSounds.Instance.SoundBank.PlayCue("pageturn");
                ChangeInfoDownwards();
            }

            if (releasedKeys.Contains(B2Keys.Right)) {
                LevelSounds.Instance.SoundBank.PlayCue("pageturn");
                ChangeInfoUpwards();
            }

            // Down calls ChangeLevelUpwards, which raises the row, and Up calls
            // ChangeLevelDownwards, which lowers it.
            if (releasedKeys.Contains(B2Keys.Down) && _bosses.GetHighlightedElement().levels.Count != 0) {
                LevelSounds.Instance.SoundBank.PlayCue("levelchange");
                ChangeLevelUpwards();
            }

            if (releasedKeys.Contains(B2Keys.Up) && _bosses.GetHighlightedElement().levels.Count != 0) {
                LevelSounds.Instance.SoundBank.PlayCue("levelchange");
                ChangeLevelDownwards();
            }

            if (releasedKeys.Contains(B2Keys.Escape))
                B2Engine.Instance.ScreenLoader.LoadScreen(TitleScreen.CreateTitleScreenWithScene(TitleScreen.SceneKind.MainMenu), new LoadingScreen());

            // Enter still does nothing for a locked level; SelectLevel checks the unlock limit and
            // plays an error cue.
            if (releasedKeys.Contains(B2Keys.Enter) && _bosses.GetHighlightedElement().levels.Count != 0) {
                SelectLevel();
            }

            if (releasedKeys.Contains(B2Keys.T)) {
                PlayTutorial();
            }
        }

        /// <summary>
        /// Grows the left arrow to 1.4 and hooks BackNormalScale to shrink it back once the grow
        /// finishes, then shows the other boss.
        /// </summary>
        private void ChangeInfoDownwards() {
            _leftScaleModifier.Start(1.4f, TimeSpan.FromSeconds(AnimationDuration));
            _leftScaleModifier.OnFinished += BackNormalScale;
            _bosses.MoveDownwards();
            ChangeContent();
        }

        private void ChangeInfoUpwards() {
            _rightScaleModifier.Start(1.4f, TimeSpan.FromSeconds(AnimationDuration));
            _rightScaleModifier.OnFinished += BackNormalScale;
            _bosses.MoveUpwards();
            ChangeContent();

        }

        /// <summary>
        /// The handler removes itself before restarting the modifier, so finishing the shrink back
        /// to 1 does not start it again.
        /// </summary>
        private void BackNormalScale(B2Modifier modifier) {
            modifier.OnFinished -= BackNormalScale;
            B2ScaleModifier scale = modifier as B2ScaleModifier;
            scale.Start(1f, TimeSpan.FromSeconds(AnimationDuration));
        }

        /// <summary>
        /// Repaints for the highlighted boss: its info picture, then either the lock or its level
        /// page.
        /// </summary>
        private void ChangeContent() {
            String lang = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            _bossInfo.LoadTexture("Boss/info/" + lang + "/" + _bosses.GetHighlightedElement().assetName);
            if (_bosses.GetHighlightedElement().levels.Count == 0) {
                _featherModifier.Owner.Hide();
                ClearLevels();
                _lock.Show();
            }
            else {
                // Highlights the furthest unlocked level on each boss change, then paints its page.
                HighlightLastValidLevel();
                AdjustLevelNames();
                // A feather move already running is stopped, then the feather is shown and sent to
                // the highlighted row.
                if (_featherModifier.IsEnabled())
                    _featherModifier.Stop();

                _featherModifier.Owner.Show();
                _featherModifier.Start(_levelNames[_highlightedRow].GetPosition() - 180 * Vector2.UnitX, TimeSpan.FromSeconds(AnimationDuration));
                _lock.Hide();
            }
        }

        /// <summary>
        /// Returns the highest unlocked level index for the highlighted boss. Profile progress is
        /// grouped by boss, the highest completed number is taken, and one is added unless that is
        /// already the boss's last level. For example, with 5 levels and levels 0 and 2 completed
        /// it returns 3; with 3 levels and level 2 completed it stays 2. With no progress it
        /// returns 0, so the first level is always open.
        /// </summary>
        private int GetLastValidLevel() {
            ProfileData profile = GlobalConfig.Instance.LoggedProfile;
            BossID bossID = _bosses.GetHighlightedElement().id;
            BossData bossData = GlobalConfig.Instance.GetBossData(bossID);
            Dictionary<BossID, List<TAGWData.Levels.LevelProgress>> progress = new Dictionary<BossID, List<TAGWData.Levels.LevelProgress>>();

            foreach (TAGWData.Levels.LevelProgress levelProgress in profile.campaignLevels) {
                if (!progress.ContainsKey(levelProgress.boss))
                    progress.Add(levelProgress.boss, new List<TAGWData.Levels.LevelProgress>());
                progress[levelProgress.boss].Add(levelProgress);
            }

            int last = 0;

            if (!progress.ContainsKey(bossID))
                return last;
            else {
                foreach (TAGWData.Levels.LevelProgress levelProgress in progress[bossID]) {
                    if (levelProgress.number > last)
                        last = levelProgress.number;
                }

                if (last < bossData.levels.Count - 1)
                    last++;

                return last;
            }
        }

        /// <summary>
        /// Highest completed level number for the highlighted boss, or -1 when there is none.
        /// </summary>
        private int GetLastCompletedLevel() {
            int last = -1;
            ProfileData profile = GlobalConfig.Instance.LoggedProfile;
            foreach (TAGWData.Levels.LevelProgress levelProgress in profile.campaignLevels) {
                if (levelProgress.boss == _bosses.GetHighlightedElement().id) {
                    if (levelProgress.number > last)
                        last = levelProgress.number;
                }
            }

            return last;
        }

        /// <summary>
        /// Score of the first profile entry matching the highlighted boss and level number, or 0
        /// when the level has no entry.
        /// </summary>
        public int GetScoreFromLevel(int levelNumber) {
            ProfileData profile = GlobalConfig.Instance.LoggedProfile;
            foreach (TAGWData.Levels.LevelProgress levelProgress in profile.campaignLevels) {
                if (levelProgress.boss == _bosses.GetHighlightedElement().id) {
                    if (levelProgress.number == levelNumber)
                        return levelProgress.score;
                }
            }

            return 0;
        }

        /// <summary>
        /// Moves the highlight one level on and the row with it. The row is clamped to the shown
        /// count minus one, so on a full page of 4 row 3 stays 3.
        /// </summary>
        private void ChangeLevelUpwards() {
            
            BossID bossID = _bosses.GetHighlightedElement().id;

            _bossLevels[bossID].MoveUpwards();
            _highlightedRow++;
            int count = _bossLevels[bossID].GetShownElements().Count;
            if (_highlightedRow >= count)
                _highlightedRow = count - 1;
            AdjustLevelNames();
        }

        /// <summary>
        /// Moves the highlight one level back; the row is clamped at 0.
        /// </summary>
        private void ChangeLevelDownwards() {

            BossID bossID = _bosses.GetHighlightedElement().id;

            _bossLevels[bossID].MoveDownwards();
            _highlightedRow--;
            if (_highlightedRow < 0)
                _highlightedRow = 0;
            AdjustLevelNames();
        }

        /// <summary>
        /// Starts the highlighted level only if it is unlocked. Setting CurrentLevel also makes
        /// CreateScrolls show this boss again when the screen reopens.
        /// </summary>
        private void SelectLevel() {
            BossID bossID = _bosses.GetHighlightedElement().id;

            int index = _bossLevels[bossID].GetHighlightedIndex();
            
            String level = _bossLevels[bossID].GetHighlightedElement();

            if (index <= GetLastValidLevel()) {
                TAGWData.Levels.LevelData levelData = B2Engine.Instance.Content.Load<TAGWData.Levels.LevelData>("Levels/" + _bosses.GetHighlightedElement().assetName + "/" + level);
                GlobalConfig.Instance.CurrentLevel = levelData;
                GlobalConfig.Instance.GameMode = InGame.GameMode.Campaign;
                B2Engine.Instance.ScreenLoader.LoadScreen(new InGameScreen(), new LoadingScreen());
            }
            else
                LevelSounds.Instance.SoundBank.PlayCue("error");
        }

        /// <summary>
        /// Reached from the T key and from the tutorial warning's play choice.
        /// </summary>
        private void PlayTutorial() {
            GlobalConfig.Instance.GameMode = InGame.GameMode.Tutorial;
            B2Engine.Instance.ScreenLoader.LoadScreen(new InGameScreen(), new LoadingScreen());
        }
        #endregion

        /// <summary>
        /// Hides the warning and registers the screen for keyboard input; until this runs no key
        /// press reaches ProcessKeyboardUpdates.
        /// </summary>
        private void ActiveLevelScreen() {
            _tutorialWarning.Deactive();
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);     
        }

        /// <summary>
        /// On a profile's first visit the flag is set and saved before the warning opens, so the
        /// warning shows once per profile whichever choice is made. Later visits enable input at
        /// once.
        /// </summary>
        protected override void ExecuteAfterOpeningRoutine(B2Transition transition) {
            if (GlobalConfig.Instance.LoggedProfile.tutorialPlayed)
                ActiveLevelScreen();
            else {
                GlobalConfig.Instance.LoggedProfile.tutorialPlayed = true;
                GlobalConfig.Instance.Save();
                _tutorialWarning.OnSelectClose += ActiveLevelScreen;
                _tutorialWarning.OnSelectPlay += PlayTutorial;
                _tutorialWarning.Active();
            }
            base.ExecuteAfterOpeningRoutine(transition);
        }
    }
}
