using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ElsaLio;
using ElsaLio.Core;
using ElsaLio.Modifier;
using ElsaLio.Util;


namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Animated client portrait. A main status holds the mood that lasts until changed. Short
    /// reactions override the picture for 2 seconds, then it returns to that status. The
    /// Set...Texture hooks are empty here and are meant to be overridden.
    /// </summary>
    public class Boss : B2Object
    {
        private B2Object _background;

        private B2Object _interferenceBar;

        private B2Object _transmissionbars;
        private B2PositionModifier _positionModifier;

        private B2Object _window;
        private BossStatus _mainStatus;

        private B2Chronometer _chronometer;

        public override void Load()
        {
            this.SetSize(425, 210);
            this.SetPosition(255, 570);
            // The portrait frame is layered between the background (0.99) and the transmission
            // bars, interference bar and window drawn above it (0.97 to 0.95).
            this.SetLayer(0.98f);
            
            _background = new B2Object();
            _background.LoadTexture(@"Boss/background");
            _background.SetSize(425, 210);
            _background.SetPosition(255, 570);
            _background.SetLayer(0.99f);

            _interferenceBar = new B2Object();
            _interferenceBar.LoadTexture(@"Boss/interferencebar");
            // The bar is 1200 wide, far wider than the 425-wide frame. It is positioned at the
            // bottom edge of the frame: 570 + 210/2 = 675.
            _interferenceBar.SetSize(1200, 50);
            _interferenceBar.SetPosition(255, 675);
            _interferenceBar.SetLayer(0.96f);
            
            _positionModifier = new B2PositionModifier(EaseType.TripleLinear);            
            _positionModifier.SetOwner(_interferenceBar);
            // The bar's movement loops, so the interference keeps scrolling for as long as the
            // portrait is in the world.
            _positionModifier.SetLoop(true, false);


            _transmissionbars = new B2Object();
            _transmissionbars.LoadTexture(@"Boss/transmissionbars");
            _transmissionbars.SetSize(425, 210);
            _transmissionbars.SetPosition(this.GetPosition());
            _transmissionbars.SetLayer(0.97f);

            _window = new B2Object();
            _window.LoadTexture(@"Boss/window");
            _window.SetSize(425, 210);
            _window.SetPosition(this.GetPosition());
            _window.SetLayer(0.95f);

            _chronometer = new B2Chronometer();

            _mainStatus = BossStatus.Normal;
            
            base.Load();
        }
        /// <summary>
        /// Processa o evento de desconexão dos componentes.
        /// </summary>
        /// <param name="amount">Quantidade de componentes desconectados</param>
        public void ProcessUnzipComponents(int amount)
        {
            ChangeToSmiley();
        }
        /// <summary>
        /// Processa o evento de montagem do pedido.
        /// </summary>
        /// <param name="order">Pedido</param>
        public void ProcessMountOrder(TAGWData.Request.RequestData order)
        {
            ChangeToMeGusta();
        }
        /// <summary>
        /// Processa o evento de entrada no estado de alerta.
        /// </summary>
        public void ProcessEnterAlertState()
        {
            ChangeToSweaty();
        }
        /// <summary>
        /// Processa o evento de saida do estado de alerta.
        /// </summary>
        public void ProcessExitAlertState()
        {
            ChangeToNormal();
        }
        /// <summary>
        /// Processa a confirmação da primeira entrega de um pedido na missão.
        /// </summary>
        public void ChangeToFuckYeah()
        {
            _mainStatus = BossStatus.FuckYeah;
            SetFuckYeahTexture();
        }
        /// <summary>
        /// Processa a confirmação da última entrega de um pedido.
        /// </summary>
        public void ChangeToFuu()
        {
            _mainStatus = BossStatus.Fuu;
            SetFuuTexture();
        }
        /// <summary>
        /// Processa a confirmação da entrega de componentes.
        /// </summary>
        public void ChangeToMeGusta()
        {
            // Each reaction subscribes BackToMainStatus again, and the handler removes only one
            // subscription when it fires. Overlapping reactions within 2 seconds can therefore
            // leave extra subscriptions on the chronometer.
            _chronometer.Start(TimeSpan.FromSeconds(2));
            _chronometer.OnMarkReached += BackToMainStatus;

            // Reactions do not change _mainStatus, so the picture returns to whatever mood was
            // active before.
            SetMeGustaTexture();
        }
        /// <summary>
        /// Processa a confirmação de retorno ao estado normal.
        /// </summary>
        public void ChangeToNormal()
        {
            _mainStatus = BossStatus.Normal;
            SetNormalTexture();
        }
        /// <summary>
        /// Processa a confirmação da perda de componentes.
        /// </summary>
        public void ChangeToSmiley()
        {
            _chronometer.Start(TimeSpan.FromSeconds(2));
            _chronometer.OnMarkReached += BackToMainStatus;

            SetSmileyTexture();
        }
        /// <summary>
        /// Processa a confirmação da entrada no estado de alerta.
        /// </summary>
        public void ChangeToSweaty()
        {
            _mainStatus = BossStatus.Sweaty;
            SetSweatyTexture();
        }
        /// <summary>
        /// Retorna a textura para a expressão principal.
        /// </summary>
        /// <param name="chronometer">Cronômetro que chama a função para retornar a textura/expressão principal</param>
        private void BackToMainStatus(B2Chronometer chronometer)
        {
            // The handler unsubscribes before switching the texture, so the next reaction has to
            // subscribe again.
            chronometer.OnMarkReached -= BackToMainStatus;

            switch (_mainStatus)
            {
                case BossStatus.FuckYeah:
                    SetFuckYeahTexture();
                    break;
                case BossStatus.Fuu:
                    SetFuuTexture();
                    break;
                case BossStatus.Normal:
                    SetNormalTexture();
                    break;
                case BossStatus.Sweaty:
                    SetSweatyTexture();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão "Fuck Yeah!".
        /// </summary>
        public virtual void SetFuckYeahTexture()
        {
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão "Fuu!".
        /// </summary>
        public virtual void SetFuuTexture()
        {
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão "like!".
        /// </summary>
        public virtual void SetMeGustaTexture()
        {
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão normal.
        /// </summary>
        public virtual void SetNormalTexture()
        {
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão frustrada!
        /// </summary>
        public virtual void SetSmileyTexture()
        {
        }
        /// <summary>
        /// Troca a textura atual pela textura/expressão de alerta.
        /// </summary>
        public virtual void SetSweatyTexture()
        {
        }
        /// <summary>
        /// Executa ações, na base do motor, após a adição do objeto no motor.
        /// </summary>
        public override void ExecuteAfterAdditionRoutine()
        {
            B2Engine.Instance.GameWorld.Add(_transmissionbars);
            B2Engine.Instance.GameWorld.Add(_interferenceBar);
            B2Engine.Instance.GameWorld.Add(_window);
            B2Engine.Instance.GameWorld.Add(_background);
            
            Vector2 position = Vector2.Zero;
            position.X = _interferenceBar.GetPosition().X;
            // The target is one frame height above the bar's start: 675 - 210 = 465. The bar
            // sweeps up across the frame over 5 seconds, and the loop repeats the sweep.
            position.Y = _interferenceBar.GetPosition().Y - this.GetSize().Y;
            _positionModifier.Start(position, TimeSpan.FromSeconds(5));
            base.ExecuteAfterAdditionRoutine();
        }
        /// <summary>
        /// Executa ações, na base do motor, após a remoção do objeto do motor.
        /// </summary>
        public override void ExecuteAfterRemovalRoutine()
        {
            B2Engine.Instance.GameWorld.Remove(_transmissionbars);
            B2Engine.Instance.GameWorld.Remove(_interferenceBar);
            B2Engine.Instance.GameWorld.Remove(_window);
            B2Engine.Instance.GameWorld.Remove(_background);
            base.ExecuteAfterRemovalRoutine();
        }

    }
}
