using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ElsaLio;
using ElsaLio.Core;
using ElsaLio.UI;
using ElsaLio.Modifier;

using TAGWData.Request;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Name tag for one order. When it is disabled, it slides down and collapses before hiding,
    /// together with its background.
    /// </summary>
    public class Order : B2Option
    {
        private B2Object _background;
        private RequestData _requestData;
        private B2PositionModifier _positionModifier;
        private B2SizeModifier _sizeModifier;

        public Order(RequestData requestData)
        {
            _requestData = requestData;
        }
        /// <summary>
        /// Propriedade que obtém os dados do pedido.
        /// </summary>
        public RequestData RequestData
        {
            get { return _requestData; }
        }
        public override void Load()
        {
            _background = new B2Object();
            _background.LoadTexture(@"Requests/requestnamewheel");
            // The background copies the tag's position once, at load time. It does not follow
            // later moves of the tag.
            _background.SetPosition(GetPosition());
            _background.SetSize(210, 45);
            // The background's layer sits a tiny step above the tag's own layer value. This gives
            // a fixed draw order between the two without reaching another element's layer.
            _background.SetLayer(GetLayer() + 0.00001f);

            // Disabling the option is what triggers the exit animation.
            this.OnDisable +=MoveWheel;

            _positionModifier = new B2PositionModifier(EaseType.CubicEaseIn);
            _positionModifier.SetOwner(this);

            _sizeModifier = new B2SizeModifier(EaseType.CubicEaseIn);
            _sizeModifier.SetOwner(this);

            base.Load();            
        }
        /// <summary>
        /// Move a barra do pedido para fora da tela.
        /// </summary>
        /// <param name="option">Objeto que referencia a própria barra</param>
        private void MoveWheel(B2Option option)
        {                        
            // Over 1 second the tag moves 20 units down while its height shrinks to 0. For
            // example, 210x45 becomes 210x0.
            _positionModifier.Start(GetPosition() + 20 * Vector2.UnitY, TimeSpan.FromSeconds(1));
            _sizeModifier.Start(GetSize() - (GetSize().Y * Vector2.UnitY), TimeSpan.FromSeconds(1));
            // Hiding waits for the collapse to finish, so the tag disappears only once it is flat.
            _sizeModifier.OnFinished += HideName;
        }
        /// <summary>
        /// Esconde o nome.
        /// </summary>
        /// <param name="modifier">Modifier que manipula o tamanho do nome</param>
        private void HideName(B2Modifier modifier)
        {
            // The handler is removed first, so a later size animation will not hide the tag again.
            modifier.OnFinished -= HideName;
            Hide();
            _background.Hide();
        }
        /// <summary>
        /// Executa ações, na base do motor, após a adição do objeto no motor.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_background);
            base.ExecuteAfterAdditionRoutine();
        }
        /// <summary>
        /// Executa ações, na base do motor, após a remoção do objeto do motor.
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_background);
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
