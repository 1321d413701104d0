/*
 * Tracks how many of each component a request needs the player holds, and shows them as a panel.
 * The panel is a localized header, a background, and one icon plus counter per needed component.
 * The constructor links the request back to this repository, and Load builds the sprites and
 * counters from the request's component list. The addition and removal routines put those child
 * objects into the game world or take them out. CollectComponents raises counts and fires
 * OnCollect, ConsumeComponents lowers them and GetComponentQuantity reads them, all through the
 * counters keyed by component ID, so Load must run before any of them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class Repository : B2Object
    {                
        /// <summary>
        /// Raised once per CollectComponents call, after every count has been raised, even when the
        /// list was empty.
        /// </summary>
        public event CollectHandler OnCollect;

        B2Object _background;
        Request _request;
        /// <summary>
        /// One counter per component the request needs; an ID the request does not list has no
        /// entry, so looking it up throws KeyNotFoundException.
        /// </summary>
        Dictionary<ComponentID, ComponentCounter> _counters;
        B2Object[] _components;

        public Repository(Request request)
        {
            _request = request;
            // Stores this repository on the request, so whatever holds the request can reach it.
            _request.Repository = this;
        }

        public override void Load()
        {
            string language = GameConfig.GlobalConfig.Instance.CurrentLanguage.abbreviation;
            LoadTexture("Repository/" + language + "/repository");
            SetSize(215, 65);
            SetPosition(1156, 50);
            SetLayer(0.49f);
            
            _background = new B2Object();
            _background.LoadTexture("Repository/background");
            _background.SetSize(220, 150);
            _background.SetPosition(1160, 155);
            _background.SetLayer(0.99f);

            CreateCounters();
            
            base.Load();
        }

        void CreateCounters()
        {            
            List<TAGWData.Components.ComponentData> components = _request.NecessaryComponents;

            _components = new B2Object[components.Count];

            _counters = new Dictionary<ComponentID, ComponentCounter>();
           
            Vector2 firstComponentPosition = new Vector2(1137, 105);
            Vector2 offset = new Vector2(103, 35);
           
            int componentIndex = 0;
            
            foreach (TAGWData.Components.ComponentData component in components)
            {
                // Icons fill one column of five rows, then continue in a second column 103 units
                // to the right. For example, index 7 gives column 1, row 2, so the counter sits at
                // (1240, 175) and its icon 65 units left at (1175, 175). Indexes above 9 stay in
                // the second column and keep going down.
                int column = 0;
                int row = componentIndex;

                if(componentIndex > 4)
                {
                    column++;
                    row -= 5;
                }

                Vector2 location = Vector2.Zero;
                location.X = firstComponentPosition.X + (column * offset.X);
                location.Y = firstComponentPosition.Y + (row * offset.Y);
                
                _components[componentIndex] = new B2Object();
                _components[componentIndex].SetSize(30, 30);
                _components[componentIndex].SetPosition(location - 65f*Vector2.UnitX);
                _components[componentIndex].SetLayer(0.96f);
                _components[componentIndex].LoadTexture("Components/" + component.assetName + "single");              

                ComponentCounter counter = new ComponentCounter();
                counter.SetPosition(location);
                counter.Load();

                // Add throws if the request lists the same component ID twice.
                _counters.Add(component.id, counter);

                componentIndex++;
            }
        }

        public void CollectComponents(List<Component> components)
        {
            foreach(Component component in components)
            { 
                // Each listed component adds one to its own counter, so repeated entries in the
                // list each count once.
                _counters[component.ID].SetCounter(_counters[component.ID].Counter + 1);
            }

            if (OnCollect != null)
                OnCollect();
        }

        public int GetComponentQuantity(ComponentID componentID)
        {
            return _counters[componentID].Counter;
        }

        public void ConsumeComponents(List<TAGWData.Components.ComponentQuantity> components)
        {
            foreach(TAGWData.Components.ComponentQuantity component in components)
            {
                int currentQuantity = _counters[component.component].Counter;
                // Subtracts each entry's quantity from the matching counter; an ID the request
                // does not list throws.
                _counters[component.component].SetCounter(currentQuantity - component.quantity);
            }
        }

        public override void ExecuteAfterAdditionRoutine()
        {                        
            // The child sprites and counters exist only after Load, so this must run after Load;
            // the removal routine below takes out the same set.
            B2Engine.Instance.GameWorld.Add(_background);            

            foreach (B2Object component in _components)            
                B2Engine.Instance.GameWorld.Add(component);            

            foreach(KeyValuePair<ComponentID, ComponentCounter> item in _counters)            
                B2Engine.Instance.GameWorld.Add(item.Value);            
            
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {            
            B2Engine.Instance.GameWorld.Remove(_background);
            
            foreach (B2Object component in _components)
                B2Engine.Instance.GameWorld.Remove(component);

            foreach (KeyValuePair<ComponentID, ComponentCounter> item in _counters)
                B2Engine.Instance.GameWorld.Remove(item.Value);
            
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
