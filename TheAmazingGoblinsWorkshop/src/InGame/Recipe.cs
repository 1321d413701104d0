/*
 * Shows the recipe panel for the current order: an order picture, plus an icon and a "have/need"
 * label for each component of that order. Load builds one icon slot and label per entry of the
 * request's NecessaryComponents, and preloads component and order textures keyed by id.
 * ShowRecipeForOrder fills the slots for one RequestData and swaps the picture, and UpdateQuantity
 * refreshes the counts from the repository. ShowRecipeForOrder must run before UpdateQuantity,
 * which reads the order it stores. The child objects enter and leave the game world with the
 * panel.
 */
using ElsaLio.Core;
using ElsaLio.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using TAGWData.Components;
using TAGWData.Request;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Recipe : B2Object
    {
        private Request _request;
        private B2Object[] _components;
        private B2Label[] _amounts;
        private Dictionary<ComponentID, Texture2D> _componentTextures;
        private Dictionary<RequestID, Texture2D> _orderTextures;
        private B2Object _orderPicture;
        /// <summary>
        /// Set by ShowRecipeForOrder and read by UpdateQuantity; null until the first order is
        /// shown.
        /// </summary>
        private RequestData _currentRequest;

        public Recipe(Request request)
        {
            _request = request;
        }

        public override void Load()
        {
            LoadTexture("Requests/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/recipe");
            SetSize(225, 500);
            SetPosition(1160, 465);
            SetLayer(0.49f);

            _orderPicture = new B2Object();
            _orderPicture.SetSize(230, 250);
            _orderPicture.SetPosition(1175, 390);
            _orderPicture.SetLayer(0.48f);

            CreateRecipeComponents();
            LoadComponentSingles();
            LoadOrderTextures();

            base.Load();
        }

        private void CreateRecipeComponents()
        {
            List<ComponentData> necessaryComponents = _request.NecessaryComponents;
            int size = necessaryComponents.Count;
            // One slot per necessary component, so an order can show at most this many components.
            _components = new B2Object[size];
            _amounts = new B2Label[size];

            Vector2 initialPos = new Vector2(1100, 550);
            Vector2 distance = new Vector2(50, 35);

            for (int i = 0; i < size; i++)
            {
                int column = 0;
                int row = i;

                // Indices 0–4 fill column 0 at rows 0–4, from y = 550 to y = 690. Past that, the
                // column shifts 50 px right and row becomes i - 4. For example, i = 5 gives column
                // 1, row 1, at (1150, 585).
                if (i > 4)
                {
                    column = 1;
                    row -= 4;
                }

                Vector2 position = Vector2.Zero;
                position.X = initialPos.X + column * distance.X;
                position.Y = initialPos.Y + row * distance.Y;

                _components[i] = new B2Object();
                _components[i].SetSize(30, 30);
                _components[i].SetPosition(position);
                _components[i].SetLayer(0.48f);
                // Icons stay hidden until ShowRecipeForOrder gives them a texture.
                _components[i].Hide();

                _amounts[i] = new B2Label();
                // Each label sits 40 px right of its icon.
                _amounts[i].SetPosition(position + (40 * Vector2.UnitX));
                _amounts[i].LoadFont("Requests/recipefont");
                _amounts[i].SetLayer(0.48f);
            }
        }

        private void LoadComponentSingles()
        {
            List<ComponentData> componentsList = _request.NecessaryComponents;
            _componentTextures = new Dictionary<ComponentID, Texture2D>();

            foreach (ComponentData component in componentsList)
            {
                Texture2D texture = B2Engine.Instance.Content.Load<Texture2D>("Components/" + component.assetName + "single");
                // Dictionary.Add throws if two necessary components share an id.
                _componentTextures.Add(component.id, texture);
            }
        }

        private void LoadOrderTextures()
        {
            _orderTextures = new Dictionary<RequestID,Texture2D>();
            List<RequestData> orderList = _request.OrderList;
            string lang = GlobalConfig.Instance.CurrentLanguage.abbreviation;

            foreach (RequestData data in orderList)
            {
                // Order pictures come from a per-language folder, so the picture text follows the
                // current language.
                Texture2D order = B2Engine.Instance.Content.Load<Texture2D>("Requests/" + lang + "/"
                                                                            + data.assetName);
                _orderTextures.Add(data.id, order);
            }
        }

        public void ShowRecipeForOrder(RequestData requestData)
        {
            // Clearing first empties slots left over from a previous order that had more
            // components than this one.
            ClearComponents();
            // Stored before the loop, because UpdateQuantity reads it.
            _currentRequest = requestData;
            int i = 0;

            foreach(ComponentQuantity component in requestData.components)
            {
                // The order's components fill slots in list order. Each id must be among the
                // preloaded textures, or the lookup throws KeyNotFoundException. The order must
                // also fit in the slots, or the index goes out of range.
                _components[i].Texture = _componentTextures[component.component];
                _components[i].Show();
                UpdateQuantity();
                i++;
            }

            // The id must be in the OrderList loaded by LoadOrderTextures.
            _orderPicture.Texture = _orderTextures[requestData.id];
        }

        public void UpdateQuantity()
        {
            int count = 0;

            foreach (ComponentQuantity quantity in _currentRequest.components)
            {
                int repositoryQuantity = _request.Repository.GetComponentQuantity(quantity.component);

                // Label slot count matches the icon slot used for the same component in
                // ShowRecipeForOrder. For example, 2 in the repository against 3 needed reads
                // "2/3".
                _amounts[count].Text = repositoryQuantity.ToString() + "/" + quantity.quantity;

                // Green once the repository holds at least the required amount (3/3 or 4/3). Red
                // below it (2/3).
                if (repositoryQuantity >= quantity.quantity)
                    _amounts[count].SetColor(Color.Green);
                else
                    _amounts[count].SetColor(Color.Red);

                count++;
            }
        }

        private void ClearComponents()
        {
            foreach (var component in _components)
            {
                // Icons lose their texture and are hidden. Labels are only emptied, not hidden.
                component.Texture = null;
                component.Hide();
            }

            foreach(var amount in _amounts)
            {
                amount.Text = string.Empty;
            }
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_orderPicture);

            // All slots are added, including ones an order leaves empty; those stay hidden or
            // blank.
            foreach (B2Object component in _components)
            {
                B2Engine.Instance.GameWorld.Add(component);
            }

            foreach (B2Label amount in _amounts)
            {
                B2Engine.Instance.GameWorld.Add(amount);
            }

            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_orderPicture);
            
            foreach (B2Object component in _components)
            {
                B2Engine.Instance.GameWorld.Remove(component);
            }

            foreach (B2Label amount in _amounts)
            {
                B2Engine.Instance.GameWorld.Remove(amount);
            }

            base.ExecuteAfterRemovalRoutine();
        }

        /// <summary>
        /// Hides the icons, labels and order picture. The panel itself stays as it is.
        /// </summary>
        public void Close()
        {
            foreach(B2Object component in _components)
            {
                component.Hide();
            }

            foreach(B2Label amount in _amounts)
            {
                amount.Hide();
            }

            _orderPicture.Hide();
        }
    }
}
