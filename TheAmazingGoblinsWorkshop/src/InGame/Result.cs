/*
 * Builds and runs the end-of-level results screen: a full-screen plate that slides down from above
 * the view when activated and then shows score, combo, unzipped-component and medal readouts plus
 * a result menu. Load creates every piece and hides it. In campaign mode it also creates battery,
 * mount-count and delivery-state pieces, and a non-null _batteryConsumptionLabel is the test every
 * later method uses for that mode. Active fills in the texts, saves progress for completed
 * requests into the logged profile, and arms ShowResults to run when the slide ends. The child
 * objects are separate world entries, so the add, remove and hide routines must each cover every
 * one of them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ElsaLio;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Modifier;
using ElsaLio.Util;
using ElsaLio.UI;

using TAGWData;

using TheAmazingGoblinsWorkshop.GameConfig;


namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Result : B2Object
    {
        /// <summary>
        /// Moves the plate itself into view; ShowResults is chained to its OnFinished event in
        /// Active.
        /// </summary>
        private B2PositionModifier _positionModifier;
        private B2Object _resultLabel;

        private B2Object _scoreObtainedLabel;
        private B2Label _scoreObtainedValue;

        private B2Object _unzippedComponentsLabel;
        private B2Label _unzippedComponentsValue;

        private B2Object _bestComboLabel;
        private B2Label _bestComboValue;

        private MedalWall _medalWall;

        private B2Object _finalScoreLabel;
        private B2Label _finalScoreValue;

        private B2Object _batteryConsumptionLabel;
        private B2Label _batteryConsumptionValue;

        private B2Object _mountedLabel;
        private B2Label _mountedValue;

        /// <summary>
        /// Both delivery-state images are created, added to the world and hidden; Active points
        /// _requestState at one of them, and ShowResults shows only that one.
        /// </summary>
        private B2Object _requestDelivered;
        private B2Object _requestNotDelivered;
        private B2Object _requestState;

        private ResultMenu _resultMenu;
        /// <summary>
        /// Realiza todas as configurações iniciais do resultado.
        /// </summary>
        public override void Load()
        {
            // CubicEaseOut makes the drop start fast and settle into place.
            _positionModifier = new B2PositionModifier(EaseType.CubicEaseOut);
            _positionModifier.SetOwner(this);
            LoadTexture(@"Result/machineplate");
            SetSize(1280, 720);
            SetDrawingOrigin(DrawingOrigin.Bottom);
            // The plate's bottom edge is at Y = -10 with a height of 720, so it starts entirely
            // above the visible area until Active moves its bottom to Y = 720, filling the screen.
            SetPosition(640, -10);
            SetLayer(0.20f);

            _resultLabel = new B2Object();
            _resultLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/resultlabel");
            _resultLabel.SetSize(370, 70);
            _resultLabel.SetPosition(200, 80);
            _resultLabel.SetLayer(0.19f);

            // These must all run before the Hide call below, because the overridden Hide
            // dereferences every object they create.
            CreateResults();
            CreateBestResults();
            CreateMedals();
            CreateResultMenu();
            // The mode is read only here, so a mode change after Load does not add or remove the
            // campaign-only pieces.
            if (GlobalConfig.Instance.GameMode == GameMode.Campaign)
            {
                CreateBatteryConsumption();
                CreateMountCount();
                CreateDeliverState();
            }

            // Runs the override below, which hides each child and then the plate, so nothing shows
            // until Active and ShowResults.
            Hide();

            base.Load();
        }
        /// <summary>
        /// Cria os elementos responsáveis por mostrar os resultados principais.
        /// </summary>
        private void CreateResults()
        {
            _finalScoreLabel = new B2Object();
            // The texture folder depends on the current language abbreviation, so each language
            // needs its own copy of every label image.
            _finalScoreLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/finalscorelabel");
            _finalScoreLabel.SetSize(420, 45);
            _finalScoreLabel.SetPosition(215, 330);
            _finalScoreLabel.SetLayer(0.19f);
            
            _finalScoreValue = new B2Label();
            _finalScoreValue.LoadFont(@"Result/resultfont");
            _finalScoreValue.SetPosition(80, 380);
            _finalScoreValue.SetColor(Color.White);
            _finalScoreValue.SetLayer(0.19f);
            // Left alignment anchors the score text at X = 80, so longer numbers grow to the right
            // instead of spreading from a centre.
            _finalScoreValue.Alignment = TextAlignment.Left;
        }
        /// <summary>
        ///  Cria os elementos responsáveis por mostrar os melhores resultados.
        /// </summary>
        private void CreateBestResults()
        {
            _bestComboLabel = new B2Object();
            _bestComboLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/bestcombolabel");
            _bestComboLabel.SetSize(320, 120);
            _bestComboLabel.SetPosition(920, 350);
            _bestComboLabel.SetLayer(0.19f);

            _bestComboValue = new B2Label();
            _bestComboValue.LoadFont(@"Result/resultcombofont");
            // The best-combo and unzipped-components values keep the label's default alignment,
            // unlike the left-aligned values on the plate's left side.
            _bestComboValue.SetPosition(1155, 380);
            _bestComboValue.SetColor(Color.White);
            _bestComboValue.SetLayer(0.19f);

            _unzippedComponentsLabel = new B2Object();
            _unzippedComponentsLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/unzippedcomponentslabel");
            _unzippedComponentsLabel.SetSize(375, 85);
            _unzippedComponentsLabel.SetPosition(1090, 500);
            _unzippedComponentsLabel.SetLayer(0.19f);

            _unzippedComponentsValue = new B2Label();
            _unzippedComponentsValue.LoadFont(@"Result/resultfont");
            _unzippedComponentsValue.SetPosition(840, 490);
            _unzippedComponentsValue.SetColor(Color.White);
            _unzippedComponentsValue.SetLayer(0.19f);

            _scoreObtainedLabel = new B2Object();
            _scoreObtainedLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/scoreobtainedlabel");
            _scoreObtainedLabel.SetSize(480, 85);
            _scoreObtainedLabel.SetPosition(715, 580);
            _scoreObtainedLabel.SetLayer(0.19f);

            _scoreObtainedValue = new B2Label();
            _scoreObtainedValue.LoadFont(@"Result/resultfont");
            _scoreObtainedValue.SetPosition(1085, 575);
            _scoreObtainedValue.SetColor(Color.White);
            _scoreObtainedValue.SetLayer(0.19f);
        }
        /// <summary>
        /// Cria a estante de medalhas.
        /// </summary>
        private void CreateMedals()
        {
            _medalWall = new MedalWall();
            // Loaded here so the wall exists before Hide and the engine add routine refer to it.
            _medalWall.Load();
        }
        /// <summary>
        ///  Cria o menu de resultado.
        /// </summary>
        private void CreateResultMenu()
        {
            _resultMenu = new ResultMenu();
            // Loaded here so the menu exists before the engine add routine adds it to the world.
            _resultMenu.Load();
        }
        /// <summary>
        /// Cria os elementos responsáveis por mostrar o consumo da bateria.
        /// </summary>
        private void CreateBatteryConsumption()
        {
            // Created only in campaign mode; its being non-null is the check used by Active,
            // ShowResults, Hide and the add and remove routines to reach all six campaign-only
            // objects. Creating it without the mount and delivery objects would make those checks
            // dereference null fields.
            _batteryConsumptionLabel = new B2Object();
            _batteryConsumptionLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/batteryconsumptionlabel");
            _batteryConsumptionLabel.SetPosition(215, 435);
            _batteryConsumptionLabel.SetSize(420, 45);
            _batteryConsumptionLabel.SetLayer(0.19f);

            _batteryConsumptionValue = new B2Label();
            _batteryConsumptionValue.LoadFont(@"Result/resultfont");
            // Alignment is set before the position here; the value uses the same left-aligned X =
            // 80 column as the final score.
            _batteryConsumptionValue.Alignment = TextAlignment.Left;
            _batteryConsumptionValue.SetPosition(80, 485);
            _batteryConsumptionValue.SetLayer(0.19f);
        }
        /// <summary>
        /// Cria os elementos responsáveis por mostrar o relatório de montagens.
        /// </summary>
        private void CreateMountCount()
        {
            _mountedLabel = new B2Object();
            _mountedLabel.LoadTexture(@"Result/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/orderconclusion");
            _mountedLabel.SetPosition(215, 535);
            _mountedLabel.SetSize(420, 45);
            _mountedLabel.SetLayer(0.19f);

            _mountedValue = new B2Label();
            _mountedValue.LoadFont(@"Result/resultfont");
            _mountedValue.SetPosition(80, 585);
            _mountedValue.Alignment = TextAlignment.Left;
            _mountedValue.SetLayer(0.19f);
        }
        /// <summary>
        /// Cria os elementos responsáveis por estado de desempenho da entregado do pedido.
        /// </summary>
        private void CreateDeliverState()
        {
            string abbreviation = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            _requestDelivered = new B2Object();
            // Both images share one size and position, so whichever Active selects appears in the
            // same spot.
            _requestDelivered.SetSize(590, 300);
            _requestDelivered.SetPosition(450, 160);
            _requestDelivered.LoadTexture(@"Result/" + abbreviation + "/requestdelivered");
            _requestDelivered.SetLayer(0.19f);

            _requestNotDelivered = new B2Object();
            _requestNotDelivered.SetSize(590, 300);
            _requestNotDelivered.SetPosition(450, 160);
            _requestNotDelivered.LoadTexture(@"Result/" + abbreviation + "/requestnotdelivered");
            _requestNotDelivered.SetLayer(0.19f);
        }
        /// <summary>
        /// Inicializa as configurações de resultado.
        /// </summary>
        /// <param name="resultData">Dados do resultado</param>
        public void Active(ResultData resultData)
        {
            // Only the plate is shown here; the labels get their texts now but stay hidden until
            // the slide finishes.
            Show();
            // Moving the bottom-origin plate from Y = -10 to Y = 720 lowers it by 730 pixels in
            // 1.5 seconds, leaving it covering the 1280x720 screen.
            _positionModifier.Start(new Vector2(640, 720), TimeSpan.FromSeconds(1.5f));
            // ShowResults removes itself from this event, so each call to Active reveals the
            // results once.
            _positionModifier.OnFinished += ShowResults;

            _scoreObtainedValue.Text = resultData.scoreObtained.ToString();
            // The combo is shown with a multiplier prefix; for example, a bestCombo of 7 reads
            // "x7".
            _bestComboValue.Text = "x" + resultData.bestCombo.ToString();
            _unzippedComponentsValue.Text = resultData.unzippedComponents.ToString();
            _finalScoreValue.Text = resultData.finalScore.ToString();

            // Progress is saved for any completed request, whatever the game mode.
            if (resultData.requestCompleted)
            {
                AddProfileProgress(resultData);

                // Checked after AddProfileProgress, so a level saved just now counts: a profile
                // with four saved levels that clears a new fifth reaches a count of 5 and gets the
                // medal. The medal is added to the caller's own resultData.medals list.
                if (GlobalConfig.Instance.LoggedProfile.campaignLevels.Count >= 5)
                    resultData.medals.Add(TAGWData.Medals.MedalID.TechnicianSpecialist);
            }
            // Must follow the medal check above so the wall receives the list with any added
            // medal.
            _medalWall.Active(resultData.medals);

            // Campaign-only objects exist only when this label was created in Load.
            if (_batteryConsumptionLabel != null)
            {
                // These two values are assigned as they come from the result data, with no
                // formatting.
                _batteryConsumptionValue.Text = resultData.batteryConsumption;
                _mountedValue.Text = resultData.mountCount;

                if (resultData.requestCompleted)
                    _requestState = _requestDelivered;
                else
                    _requestState = _requestNotDelivered;
            }
        }
        /// <summary>
        /// Exibe os resultados.
        /// </summary>
        /// <param name="modifier">Objeto executor da rotina de movimentação</param>
        private void ShowResults(B2Modifier modifier)
        {
            // XACT cue played when the plate lands, before any of the readouts appear.
            InGameSounds.Instance.FXSoundBank.PlayCue("gameoverplate1");
            // Unsubscribing keeps later runs of the same modifier from calling this method again.
            modifier.OnFinished -= ShowResults;
            _resultLabel.Show();

            _scoreObtainedLabel.Show();
            _scoreObtainedValue.Show();

            _bestComboLabel.Show();
            _bestComboValue.Show();

            _unzippedComponentsLabel.Show();
            _unzippedComponentsValue.Show();

            _medalWall.Show();

            _finalScoreValue.Show();
            _finalScoreLabel.Show();

            // The menu is started through its own Active rather than shown like the other
            // children.
            _resultMenu.Active();

            if (_batteryConsumptionLabel != null)
            {
                _batteryConsumptionLabel.Show();
                _batteryConsumptionValue.Show();
                _mountedLabel.Show();
                _mountedValue.Show();
                // _requestState was set by Active, which is the only place this handler is
                // subscribed, so it is never read before being assigned.
                _requestState.Show();
            }
        }
        /// <summary>
        /// Adiciona o progresso no perfil atual.
        /// </summary>
        /// <param name="resultData">Dados do resultado</param>
        private void AddProfileProgress(ResultData resultData)
        {
            // This is the profile's own list, so changes to its entries and the append below go
            // directly into the logged profile.
            List<TAGWData.Levels.LevelProgress> levels = GlobalConfig.Instance.LoggedProfile.campaignLevels;
            bool foundLevel = false;
            // The loop does not stop at the first match, so every entry with the same boss and
            // level number is updated.
            foreach (TAGWData.Levels.LevelProgress levelProgress in levels)
            {
                // The stored entry's number field is compared with the current level's levelNumber
                // field.
                if (levelProgress.boss == GlobalConfig.Instance.CurrentLevel.boss && levelProgress.number == GlobalConfig.Instance.CurrentLevel.levelNumber)
                {
                    foundLevel = true;
                    // Keeps the best score: a stored 1200 with a final 900 stays 1200, while a
                    // final 1500 replaces it.
                    if (levelProgress.score < resultData.finalScore)
                        levelProgress.score = resultData.finalScore;
                }
            }

            // The append happens after the foreach ends, because adding to a List while
            // enumerating it throws InvalidOperationException. An empty list also ends up here and
            // gains its first entry.
            if (!foundLevel)
            {
                TAGWData.Levels.LevelProgress newLevel = new TAGWData.Levels.LevelProgress();
                newLevel.boss = GlobalConfig.Instance.CurrentLevel.boss;
                newLevel.number = GlobalConfig.Instance.CurrentLevel.levelNumber;
                newLevel.score = resultData.finalScore;
                GlobalConfig.Instance.LoggedProfile.campaignLevels.Add(newLevel);
            }
        }
        /// <summary>
        /// Executa ações, na base do motor, após a adição do objeto no motor.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            // The plate's children are separate world objects, so each must be added explicitly;
            // this relies on Load having created them.
            B2Engine.Instance.GameWorld.Add(_resultLabel);

            B2Engine.Instance.GameWorld.Add(_scoreObtainedLabel);
            B2Engine.Instance.GameWorld.Add(_scoreObtainedValue);

            B2Engine.Instance.GameWorld.Add(_bestComboLabel);
            B2Engine.Instance.GameWorld.Add(_bestComboValue);

            B2Engine.Instance.GameWorld.Add(_unzippedComponentsLabel);
            B2Engine.Instance.GameWorld.Add(_unzippedComponentsValue);

            B2Engine.Instance.GameWorld.Add(_medalWall);

            B2Engine.Instance.GameWorld.Add(_finalScoreLabel);
            B2Engine.Instance.GameWorld.Add(_finalScoreValue);

            B2Engine.Instance.GameWorld.Add(_resultMenu);

            if (_batteryConsumptionLabel != null)
            {
                B2Engine.Instance.GameWorld.Add(_batteryConsumptionLabel);
                B2Engine.Instance.GameWorld.Add(_batteryConsumptionValue);
                B2Engine.Instance.GameWorld.Add(_mountedLabel);
                B2Engine.Instance.GameWorld.Add(_mountedValue);
                // Both delivery images are added even though only one will be shown, since Active
                // picks between them later.
                B2Engine.Instance.GameWorld.Add(_requestDelivered);
                B2Engine.Instance.GameWorld.Add(_requestNotDelivered);
            }

            base.ExecuteAfterAdditionRoutine();
        }
        /// <summary>
        /// Executa ações, na base do motor, após a remoção do objeto do motor.
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            // Mirrors the add routine so no child is left in the world after the plate is removed.
            B2Engine.Instance.GameWorld.Remove(_resultLabel);

            B2Engine.Instance.GameWorld.Remove(_scoreObtainedLabel);
            B2Engine.Instance.GameWorld.Remove(_scoreObtainedValue);

            B2Engine.Instance.GameWorld.Remove(_bestComboLabel);
            B2Engine.Instance.GameWorld.Remove(_bestComboValue);

            B2Engine.Instance.GameWorld.Remove(_unzippedComponentsLabel);
            B2Engine.Instance.GameWorld.Remove(_unzippedComponentsValue);

            B2Engine.Instance.GameWorld.Remove(_medalWall);

            B2Engine.Instance.GameWorld.Remove(_finalScoreLabel);
            B2Engine.Instance.GameWorld.Remove(_finalScoreValue);

            B2Engine.Instance.GameWorld.Remove(_resultMenu);

            // Uses the same campaign test as the add routine, so the same six objects are removed
            // that were added.
            if (_batteryConsumptionLabel != null)
            {
                B2Engine.Instance.GameWorld.Remove(_batteryConsumptionLabel);
                B2Engine.Instance.GameWorld.Remove(_batteryConsumptionValue);
                B2Engine.Instance.GameWorld.Remove(_mountedLabel);
                B2Engine.Instance.GameWorld.Remove(_mountedValue);
                B2Engine.Instance.GameWorld.Remove(_requestDelivered);
                B2Engine.Instance.GameWorld.Remove(_requestNotDelivered);
            }

            base.ExecuteAfterRemovalRoutine();
        }
        /// <summary>
        /// Esconde o objeto.
        /// </summary>
        public override void Hide()
        {
            // Each child is hidden before the plate itself, which base.Hide handles at the end.
            _resultLabel.Hide();

            _scoreObtainedLabel.Hide();
            _scoreObtainedValue.Hide();

            _bestComboLabel.Hide();
            _bestComboValue.Hide();

            _unzippedComponentsLabel.Hide();
            _unzippedComponentsValue.Hide();

            _medalWall.Hide();

            _finalScoreLabel.Hide();
            _finalScoreValue.Hide();

            // In non-campaign mode these fields are null, so the check keeps Hide usable from Load
            // in every mode.
            if (_batteryConsumptionLabel != null)
            {
                _batteryConsumptionLabel.Hide();
                _batteryConsumptionValue.Hide();
                _mountedLabel.Hide();
                _mountedValue.Hide();
                _requestDelivered.Hide();
                _requestNotDelivered.Hide();
            }

            base.Hide();
        }
    }
}
