/*
 * Draws the factory panel and hands out tetrominoes one step ahead. GetGeneratedTetraminoe returns
 * the piece already prepared and prepares the next at once, so after the first call a piece is
 * always waiting at the factory display position. The constructor loads each enabled component's
 * texture through the content manager. Load only sets up the panel.
 */
using System;
using ElsaLio.Core;
using Microsoft.Xna.Framework;
using TAGWData.Components;
using System.Collections.Generic;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class TetraminoeFactory : B2Object
    {
        private Tetraminoe _tetraminoe;
        private List<ComponentData> _enabledComponents;
        private int count = 0;

        public TetraminoeFactory(List<ComponentData> enabledComponents)
        {
            _enabledComponents = enabledComponents;

            foreach (ComponentData component in enabledComponents)
            {
                //load para ser cached pelo content manager
                B2Engine.Instance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Components/" + component.assetName);
            }
        }

        public override void Load()
        {
            LoadTexture();

            SetSize(425, 180);
            SetPosition(253, 250);
            SetLayer(0.97f);

            base.Load();
        }

        private void LoadTexture()
        {
            LoadTexture("Factory/" + GlobalConfig.Instance.CurrentLanguage.abbreviation + "/factory");
        }

        public Tetraminoe GetGeneratedTetraminoe()
        {
            // On the first call there is no prepared piece yet, so one is made before being handed
            // out.
            if (_tetraminoe == null)
                GenerateNextTetraminoe();
            
            Tetraminoe tetra = _tetraminoe;
            
            // The replacement is made before returning, so the next call finds a piece ready.
            GenerateNextTetraminoe();

            return tetra;
        }

        private void GenerateNextTetraminoe()
        {
            count++;
            // Adding the counter gives two generations within the same tick different seeds.
            Random rand = new System.Random(Environment.TickCount + count);
            int numberOfTypes = Enum.GetValues(typeof(TetraminoeType)).Length;
            // Next draws from [0, n), with the upper bound excluded. The cast covers every type
            // only when the enum's values run from 0 to n - 1.
            TetraminoeType type = (TetraminoeType)rand.Next(0, numberOfTypes);
            _tetraminoe = Tetraminoe.CreateTetraminoe(type, _enabledComponents);
            // Places the waiting piece's cells on the factory display; see
            // ConfigureComponentsFactoryPosition.
            _tetraminoe.ConfigureComponentsFactoryPosition(new Vector2(374, 250));
        }
    }
}
