/*
 * Drives the level's countdown, shown as a shrinking battery bar: each Update adds the frame's
 * elapsed game time and compares the total to the current level's time limit in seconds. While
 * time remains, it redraws the bar width, the percentage label and the colour. Below 20% it also
 * shows the low warning, raises OnBatteryWarning and starts an alarm cue. Once the limit is
 * passed, it stops its own updates and reports a failed finish to the game mode. The window, bar,
 * warning and label are separate objects that the battery adds to and removes from the game world
 * along with itself, registering for updates on addition. Active and Deactive only flip the flag
 * read by IsEnabled, and Deactive also stops the alarm.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Graphics;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Battery : B2Object, IB2Updateable
    {
        public event BatteryWarningHandler OnBatteryWarning;

        private B2Object _window;
        private B2Object _batteryBar;
        private B2Object _batteryWarning;
        private B2Label _percentage;

        private TimeSpan _elapsedTime;

        private IGameMode _gameMode;



        private bool _enabled = false;

 
        private Microsoft.Xna.Framework.Audio.Cue _batteryAlarm;

        public Battery(IGameMode gameMode)
        {
            _gameMode = gameMode;
        }

        public override void Load()
        {
            LoadTexture("Battery/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/background");
            SetSize(430, 60);
            SetPosition(253,120);
            SetLayer(0.99f);

            _window = new B2Object();
            _window.LoadTexture("Battery/window");
            _window.SetSize(430, 60);
            _window.SetPosition(253, 120);
            _window.SetLayer(0.95f);

            _batteryBar = new B2Object();
            _batteryBar.SetDrawingOrigin(DrawingOrigin.RightCenter);
            _batteryBar.SetPosition(372, 107);
            // Sets the size to match with the shortest version of the battery bar
            _batteryBar.SetSize(322, 16);
            _batteryBar.SetLayer(0.97f);
            _batteryBar.SetColor(Color.Green);
            _batteryBar.LoadTexture("Battery/batterybar");

            _batteryWarning = new B2Object();
            _batteryWarning.LoadTexture("Battery/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/lowwarning");
            _batteryWarning.SetSize(270, 10);
            _batteryWarning.SetPosition(253, 135);
            _batteryWarning.SetLayer(0.96f);
            _batteryWarning.Hide();

            _percentage = new B2Label();
            _percentage.LoadFont("Battery/percentagefont");
            _percentage.SetPosition(240, 107);
            _percentage.Text = "100%";
            _percentage.SetLayer(0.96f);

            base.Load();
        }


        public bool IsEnabled()
        {
            return _enabled;
        }


        public void Update()
        {
            _elapsedTime = _elapsedTime.Add(B2Engine.Instance.GameTime.ElapsedGameTime);

            // If the time passed is higher than the time of the level then the battery has been over
            if (_elapsedTime.TotalSeconds > GlobalConfig.Instance.CurrentLevel.time)
            {
                // Unregistering before Finish stops further Update calls, so the failed finish is
                // reported only once.
                B2Engine.Instance.UnregisterUpdate(this);
                _gameMode.Finish(false);
            }
            else
            {
                // Example with a 100-second level at 25 seconds: the fraction is 0.75, the bar is
                // 241.5 of 322 wide, the label reads "75%" and the colour is green.
                float remainingFraction = 1 - (float)(_elapsedTime.TotalSeconds / GlobalConfig.Instance.CurrentLevel.time);

                float barSize = 322 * remainingFraction;

                // The cast truncates, so a fraction of 0.755 shows as 75%.
                _percentage.Text = ((int)(remainingFraction * 100)).ToString() + "%";

                _batteryBar.SetSize(barSize, _batteryBar.GetSize().Y);

                // Above 70% the bar is green, above 20% yellow, and otherwise red; for example, 50
                // seconds of 100 leaves 0.5 and turns the bar yellow.
                if(remainingFraction > 0.7f)
                {
                    _batteryBar.SetColor(Color.Green);
                }
                else if(remainingFraction > 0.2f)
                {
                    _batteryBar.SetColor(new Microsoft.Xna.Framework.Color(190, 190, 0));
                }
                else
                {
                    _batteryBar.SetColor(new Color(205,38,38)); // Changes the color to a red tone
                    _batteryWarning.Show();

                    // fires the event OnBatteryWarning
                    if (OnBatteryWarning != null)
                        OnBatteryWarning();

                    // The event fires on every frame spent in the red zone, but the cue is fetched
                    // and played only while no alarm is held, so it starts once until Deactive
                    // clears it.
                    if (_batteryAlarm == null)
                    {
                        _batteryAlarm = InGameSounds.Instance.FXSoundBank.GetCue("batteryalarm");
                        _batteryAlarm.Play();
                    }
                }
            }
        }


        public int GetBatteryConsumptionPercentage()
        {
            // Share of the level time already used, truncated toward zero; for example, 30 of 40
            // seconds gives 75.
            return (int)((_elapsedTime.TotalSeconds / GlobalConfig.Instance.CurrentLevel.time) * 100);
        }


        public string GetBatteryConsumption()
        {
            string result = string.Empty;

            // Appends seconds
            result += ((int)_elapsedTime.TotalSeconds).ToString() + 's';

            // Adds Percentage
            int percentagePassed = (int)((_elapsedTime.TotalSeconds / GlobalConfig.Instance.CurrentLevel.time) * 100);
            // Example: 42.7 seconds of a 60-second level gives "42s (71%)".
            result += " (" + percentagePassed.ToString() + "%)";

            return result;
        }


        public void Active()
        {
            _enabled = true;
        }

        public void Deactive()
        {
            _enabled = false;
            // Stopping immediately and dropping the reference lets a later low-battery frame fetch
            // and play a fresh cue.
            if (_batteryAlarm != null)
            {
                _batteryAlarm.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                _batteryAlarm = null;
            }
        }


        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.RegisterUpdate(this);
            B2Engine.Instance.GameWorld.Add(_window);
            B2Engine.Instance.GameWorld.Add(_batteryBar);
            B2Engine.Instance.GameWorld.Add(_batteryWarning);
            B2Engine.Instance.GameWorld.Add(_percentage);

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.UnregisterUpdate(this);
            B2Engine.Instance.GameWorld.Remove(_window);
            B2Engine.Instance.GameWorld.Remove(_batteryBar);
            B2Engine.Instance.GameWorld.Remove(_batteryWarning);
            B2Engine.Instance.GameWorld.Remove(_percentage);

            base.ExecuteAfterRemovalRoutine();
        }
    }
}
