using Microsoft.Xna.Framework;

using TAGWData.Components;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Z tetromino. The four components keep the same index order in every rotation, and each
    /// rotation is given as grid offsets from one anchor cell.
    /// </summary>
    public class RightZ : Tetraminoe
    {
        public RightZ(System.Collections.Generic.List<ComponentData> enabledComponents)
            : base(enabledComponents)
        {
        }
        /// <summary>
        /// Configura a posição das peças para que este tetramino seja exibido na tela.
        /// </summary>
        /// <param name="position">Coordenada em qual será ancorado e módulo da disposição grid</param>
        public override void ConfigureComponentsFactoryPosition(Vector2 position)
        {
            // The display layout uses 15 units per half cell. Components 1 and 2 stack on the
            // anchor column, 0 is lower left and 3 is upper right.
            Components[0].SetPosition(position + new Vector2(-30, 15));
            Components[1].SetPosition(position - 15 * Vector2.UnitY);
            Components[2].SetPosition(position + 15 * Vector2.UnitY);
            Components[3].SetPosition(position + new Vector2(30, -15));
        }
        /// <summary>
        /// Retorna os containers de posição que as peças realizarão ao rotacionar sentido cima.
        /// </summary>
        /// <param name="coordinates">Coordenadas iniciais</param>
        /// <returns>A nova posição grid de cada área de cada componente do tetramino</returns>
        protected override Vector2[] GetUpDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coordinatesContainer = new Vector2[4];

            // Cells (-1,1), (0,1), (0,0) and (1,0) form a horizontal Z, with component 2 on the
            // anchor.
            coordinatesContainer[0] = coordinates + new Vector2(-1, 1);
            coordinatesContainer[1] = coordinates + Vector2.UnitY;
            coordinatesContainer[2] = coordinates;
            coordinatesContainer[3] = coordinates + Vector2.UnitX;

            return coordinatesContainer;
        }
        /// <summary>
        /// Retorna os containers de posição que as peças realizarão ao rotacionar sentido direita.
        /// </summary>
        /// <param name="coordinates">Coordenadas iniciais</param>
        /// <returns>A nova posição grid de cada área de cada componente do tetramino</returns>
        protected override Vector2[] GetRightDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coordinatesContainer = new Vector2[4];

            // Cells (-1,-1), (-1,0), (0,0) and (0,1) form a vertical Z, with component 2 on the
            // anchor.
            coordinatesContainer[0] = coordinates - Vector2.One;
            coordinatesContainer[1] = coordinates - Vector2.UnitX;
            coordinatesContainer[2] = coordinates;
            coordinatesContainer[3] = coordinates + Vector2.UnitY;
            
            return coordinatesContainer;
        }
        /// <summary>
        /// Retorna os containers de posição que as peças realizarão ao rotacionar sentido baixo.
        /// </summary>
        /// <param name="coordinates">Coordenadas iniciais</param>
        /// <returns>A nova posição grid de cada área de cada componente do tetramino</returns>
        protected override Vector2[] GetDownDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coordinatesContainer = new Vector2[4];

            // This is the same footprint as the up direction but with the component order
            // reversed, so component 1 is on the anchor.
            coordinatesContainer[0] = coordinates + Vector2.UnitX;
            coordinatesContainer[1] = coordinates;
            coordinatesContainer[2] = coordinates + Vector2.UnitY;
            coordinatesContainer[3] = coordinates + new Vector2(-1, 1);

            return coordinatesContainer;
        }
        /// <summary>
        /// Retorna os containers de posição que as peças realizarão ao rotacionar sentido esquerda.
        /// </summary>
        /// <param name="coordinates">Coordenadas iniciais</param>
        /// <returns>A nova posição grid de cada área de cada componente do tetramino</returns>
        protected override Vector2[] GetLeftDirectionCoordinates(Vector2 coordinates)
        {
            Vector2[] coordinatesContainer = new Vector2[4];

            // This is the same footprint as the right direction but reversed: component 1 is on
            // the anchor and component 3 is at (-1,-1).
            coordinatesContainer[0] = coordinates + Vector2.UnitY;
            coordinatesContainer[1] = coordinates;
            coordinatesContainer[2] = coordinates - Vector2.UnitX;
            coordinatesContainer[3] = coordinates - Vector2.One;
            
            return coordinatesContainer;
        }
    }
}
