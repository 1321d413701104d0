/*
 * Runs the order panel of a level: it lists the level's requests, lets the player pick one with
 * the arrow keys, and on Enter builds the highlighted order from repository stock. Load creates
 * the panel and its children: request menu, recipe, steel indicator, lever, boxing animation,
 * dimming overlay and lever warning. The engine's addition and removal routines then put these
 * children into the game world and take them out together. InitializeRecipe needs Repository
 * assigned first. Each mounted order is consumed from the repository, counted and reported through
 * OnMount, and mounting the last one ends the game mode as a success and deactivates the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElsaLio.Core;
using TAGWData.Request;
using ElsaLio.UI;
using Microsoft.Xna.Framework;
using TAGWData.Bosses;
using TAGWData.Components;
using TAGWData.Levels;
using TheAmazingGoblinsWorkshop.GameConfig;
using ElsaLio.Input;
using TAGWData;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Request : B2Object, IB2KeyboardObserver
    {
        /// <summary>
        /// Raised after a successful mount with the mounted request's data; OnMount adds and
        /// removes its handlers.
        /// </summary>
        event OrderMountedHandler _orderMounted;

        #region Atributos privados
        /// <summary>
        /// Holds each component used by any request in the level once, including a boss's extra
        /// component; it stays null until Load runs GenerateList.
        /// </summary>
        private List<ComponentData> _necessaryComponents;
        /// <summary>
        /// Counts the orders mounted so far; GetMountCount shows it against the level's request
        /// total.
        /// </summary>
        private int _mountedOrderCount = 0;
        #endregion

        #region Atributos de controle interno
        private B2Menu _requestList;
        private Recipe _recipe;
        private Repository _repository;
        private SteelIndicator _steelIndicator;
        private Lever _lever;
        private IGameMode _gameMode;
        private BoxingAnimation _boxing;
        /// <summary>
        /// Translucent black overlay sized to this panel; Deactive shows it to dim the panel and
        /// Active hides it.
        /// </summary>
        private B2Object _blackPixel;

        private B2Object _leverButtonWarning;
        #endregion

        #region Metodos construtores
        public Request(IGameMode gameMode)
        {
            _gameMode = gameMode;
        }
        #endregion

        #region Objeto Repository
        public Repository Repository
        {
            get { return _repository; }
            set { _repository = value; }
        }
        #endregion

        #region metodos de delegação
        public event OrderMountedHandler OnMount
        {
            add { _orderMounted += value; }
            remove { _orderMounted -= value; }
        }
        #endregion

        #region Propriedades de consulta
        public List<ComponentData> NecessaryComponents
        {
            get { return _necessaryComponents; }
        }
        /// <summary>
        /// Builds a new list on every read, in the level's request order, so a caller can change
        /// the list without touching the panel's menu.
        /// </summary>
        public List<RequestData> OrderList
        {
            get
            {
                List<RequestData> ordersList = new List<RequestData>();
                LevelData levelData = GlobalConfig.Instance.CurrentLevel;
                foreach (RequestID requestID in levelData.requests)
                {
                    RequestData requestData = GlobalConfig.Instance.GetRequestData(requestID);
                    ordersList.Add(requestData);
                }
                return ordersList;
            }
        }
        #endregion

        #region estados
        /// <summary>
        /// Needs Load to have run first, since the overlay and the lever are created there.
        /// </summary>
        public void Active()
        {
            _blackPixel.Hide();
            Resume();
            _lever.Active();
        }
        public void Deactive()
        {
            _blackPixel.Show();
            Pause();
            _lever.Deactive();
        }
        public void Pause()
        {
            B2Engine.Instance.InputManager.RemoveKeyboardObserver(this);
        }
        public void Resume()
        {
            B2Engine.Instance.InputManager.AddKeyboardObserver(this);
        }
        #endregion

        #region consultas
        public string GetMountCount()
        {
            // For example, 2 mounted orders in a level of 5 requests gives "2/5".
            return _mountedOrderCount.ToString() + "/" + GlobalConfig.Instance.CurrentLevel.requests.Count.ToString();
        }
        #endregion

        /// <summary>
        /// Reacts to key releases, so a held key scrolls only once. Down and Up are checked
        /// separately, so releasing both in one update applies both moves.
        /// </summary>
        public void ProcessKeyboardUpdates(B2Keyboard keyboard)
        {
            var releasedKeys = keyboard.GetReleasedKeys();
            bool changed = false;
            if (releasedKeys.Contains(B2Keys.Down))
            {
                _requestList.MoveUpwards(); 
                changed = true;
            }
            if (releasedKeys.Contains(B2Keys.Up))
            {
                _requestList.MoveDownwards();
                changed = true;
            }
            if (releasedKeys.Contains(B2Keys.Enter))
            {
                if(MountOrder()) changed = true;
            }

            // Any move or successful mount re-syncs the indicator and the recipe with the
            // highlighted option and plays one sound, however many keys caused it.
            if (changed)
            {
                _steelIndicator.Move(_requestList.HighlightedOption.GetPosition().Y);
                Order highlightedOrder = _requestList.HighlightedOption as Order;
                _recipe.ShowRecipeForOrder(highlightedOrder.RequestData);
                InGameSounds.Instance.FXSoundBank.PlayCue("orderchange");
            }
        }

        #region metodos internos
        /// <summary>
        /// Mounts all or nothing: the first component whose required quantity exceeds stock returns
        /// false before anything is consumed. For example, an order needing 3 of a component with 2
        /// in stock fails and leaves the repository unchanged.
        /// </summary>
        private bool MountOrder()
        {
            Order highlightedOrder = _requestList.HighlightedOption as Order;
            foreach (var componentQuantity in highlightedOrder.RequestData.components)
                if (componentQuantity.quantity > _repository.GetComponentQuantity(componentQuantity.component))
                    return false;

            _repository.ConsumeComponents(highlightedOrder.RequestData.components);

            _requestList.HighlightedOption.SetStatus(OptionStatus.Disabled);
            _mountedOrderCount++;
            _boxing.Active(highlightedOrder.RequestData.assetName);
            InGameSounds.Instance.FXSoundBank.PlayCue("ordermount");

            // A single remaining option is the one just mounted, so the level is complete; that
            // option stays in the menu, disabled, instead of being removed.
            if (_requestList.GetOptions().Length == 1)
            {
                _gameMode.Finish(true);
                _recipe.Close();
                Deactive();
            }
            else _requestList.RemoveOption(_requestList.HighlightedOption);

            _lever.Play();
            // The event fires after the lever starts, and it fires for the final order too.
            if (_orderMounted != null) _orderMounted(highlightedOrder.RequestData);
            return true;
        }

        public override void Load()
        {
            LoadTexture("Requests/background");
            SetSize(215, 590);
            SetPosition(915, 380);
            SetLayer(.98f);

            // Runs before the menu is built, so every Order refers to request components that
            // already include any boss addition.
            GenerateList();

            CreateRequestList();
            CreateRecipe();
            CreateSteelIndicator();
            CreateLever();
            CreateBoxingAnimation();

            // Copies this panel's position and size, so it must come after the SetPosition and
            // SetSize calls above.
            _blackPixel = new B2Object();
            _blackPixel.LoadTexture("Common/blackpixel");
            _blackPixel.SetPosition(GetPosition());
            _blackPixel.SetSize(GetSize());
            _blackPixel.SetLayer(.499f);
            _blackPixel.SetColor(0, 0, 0, 180);

            //Adicionar advertencia de alavanca-------------------------------------------------------------
            _leverButtonWarning = new B2Object();
            _leverButtonWarning.LoadTexture("Requests/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/leverbuttonwarning");
            _leverButtonWarning.SetSize(140, 75);
            _leverButtonWarning.SetPosition(251, 44);
            _leverButtonWarning.SetLayer(.49f);

            base.Load();
        }

        /// <summary>
        /// Changes the shared request data in place. If the boss has an extra component, each
        /// request gains it in a quantity equal to its component count before the addition, so a
        /// request of 3 components gets 3 of it.
        /// </summary>
        private void GenerateList()
        {
            LevelData levelInfo = GlobalConfig.Instance.CurrentLevel;
            BossData boss = GlobalConfig.Instance.GetBossData(levelInfo.boss);

            if (boss.additionalComponent != ComponentID.None)
            {
                foreach (var id in levelInfo.requests)
                {
                    var request = GlobalConfig.Instance.GetRequestData(id);
                    var component = new ComponentQuantity();
                    component.component = boss.additionalComponent;
                    component.quantity = request.components.Count;
                    request.components.Add(component);
                }
            }

            _necessaryComponents = new List<ComponentData>();
            foreach (var id in levelInfo.requests)
            {
                var request = GlobalConfig.Instance.GetRequestData(id);
                foreach (var comp in request.components)
                {
                    ComponentData componentData = GlobalConfig.Instance.GetComponentData(comp.component);
                    // Keeps each component once, even when several requests use it.
                    if (!_necessaryComponents.Contains(componentData))
                        _necessaryComponents.Add(componentData);
                }
            }
        }
        private void CreateRequestList()
        {
            _requestList = new B2Menu();

            // Orders stack 60 pixels apart starting at Y 115, so the third order (index 2) sits at
            // Y 235.
            Vector2 initialOrderPosition = new Vector2(915, 115);
            float stepBetweenOrders = 60;
            string abbreviation = GlobalConfig.Instance.CurrentLanguage.abbreviation;
            LevelData levelInfo = GlobalConfig.Instance.CurrentLevel;

            int orderIndex = 0;
            foreach (var id in levelInfo.requests)
            {
                RequestData requestData = GlobalConfig.Instance.GetRequestData(id);
                Order order = new Order(requestData);
                #region Estilo e localização
                // The texture path combines the language abbreviation, the request's asset name
                // and a "name" suffix.
                order.LoadTexture("Requests/" + abbreviation + "/" + requestData.assetName + "name");
                order.SetPosition(initialOrderPosition.X, initialOrderPosition.Y + stepBetweenOrders * orderIndex);
                order.SetSize(210, 45);
                order.SetLayer(.97f);
                order.Load();
                #endregion

                _requestList.AddOption(order);
                orderIndex++;
            }
        }
        private void CreateRecipe()
        {
            _recipe = new Recipe(this);
            _recipe.Load();
        }
        private void CreateSteelIndicator()
        {
            _steelIndicator = new SteelIndicator();
            _steelIndicator.Load();
        }
        private void CreateLever()
        {
            _lever = new Lever();
            _lever.Load();
        }
        private void CreateBoxingAnimation()
        {
            _boxing = new BoxingAnimation();
            _boxing.Load();
        }
        #endregion

        /// <summary>
        /// Needs Load and an assigned Repository first. Unlike the keyboard path, which calls Move,
        /// this places the indicator at once at the highlighted order's Y.
        /// </summary>
        public void InitializeRecipe()
        {
            Order highlightedOrder = _requestList.HighlightedOption as Order;
            _recipe.ShowRecipeForOrder(highlightedOrder.RequestData);
            _repository.OnCollect += _recipe.UpdateQuantity;
            _steelIndicator.SetPosition(_steelIndicator.GetPosition().X, highlightedOrder.GetPosition().Y);
        }

        /// <summary>
        /// Adds the children when this panel joins the world; the removal routine below takes the
        /// same seven objects out.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_lever);
            B2Engine.Instance.GameWorld.Add(_requestList);
            B2Engine.Instance.GameWorld.Add(_recipe);
            B2Engine.Instance.GameWorld.Add(_steelIndicator);
            B2Engine.Instance.GameWorld.Add(_boxing);
            B2Engine.Instance.GameWorld.Add(_blackPixel);
            B2Engine.Instance.GameWorld.Add(_leverButtonWarning);

            base.ExecuteAfterAdditionRoutine();
        }
        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_lever);
            B2Engine.Instance.GameWorld.Remove(_requestList);
            B2Engine.Instance.GameWorld.Remove(_recipe);
            B2Engine.Instance.GameWorld.Remove(_steelIndicator);
            B2Engine.Instance.GameWorld.Remove(_boxing);
            B2Engine.Instance.GameWorld.Remove(_blackPixel);
            B2Engine.Instance.GameWorld.Remove(_leverButtonWarning);

            base.ExecuteAfterRemovalRoutine();
        }
    }
}
