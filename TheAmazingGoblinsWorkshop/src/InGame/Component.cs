using System;
using ElsaLio.Core;
using ElsaLio.Modifier;
using TAGWData.Components;
using ElsaLio.Util;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame
{
    /// <summary>
    /// Represents a component that unzips, releases sparks and falls out of the screen
    /// </summary>
    public class Component : B2Object
    {
        public event UnzipFinishHandler OnUnzipFinished;

        private static readonly string _animationBehaviorName = "ComponentAnimationBehavior";
        private static readonly string _animationPath = "Components/unzipanimation";
        /// <summary>
        /// Every component releases this many sparks when collected.
        /// </summary>
        private static readonly int _numberOfSparks = 20;

        private Color _sparkColor = Color.White;
        private B2AnimationBehavior _animationBehavior;
        private int _componentNumber = 0;
        private ComponentID _id;

        /// <summary>
        /// Creates a new instance of the <see cref="Component"/> class
        /// </summary>
        protected Component()
            : base()
        {
        }

        /// <summary>
        /// Creates a <see cref="Component"/> from component data
        /// </summary>
        /// <param name="data">Data of a component</param>
        /// <returns>A new <see cref="Component"/> </returns>
        internal static Component CreateComponent(ComponentData data)
        {
            // The constructor is protected, so components are created through this factory, which
            // wires the texture, ID and animation together.
            Component component = new Component();
            component.LoadTexture("Components/" + data.assetName);
            component.AddKind(data.kind);
            component.Name = data.id.ToString();
            component.SparkColor = data.sparkColor;
            // The behavior is attached disabled and not registered for updates, so the animation
            // waits until Unzip.
            component.AddAnimationBehavior((B2AnimationBehavior)CreateAnimationBehavior());
            component.ID = data.id;
            return component;
        }

        /// <summary>
        /// Defines the spark color of the item
        /// </summary>
        protected Color SparkColor
        {
            set { _sparkColor = value; }
        }

        /// <summary>
        /// Gets or sets the id of the current <see cref="Component"/>
        /// </summary>
        public ComponentID ID
        {
            get
            {
                return _id;
            }
            protected set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Creates the default animation behavior
        /// </summary>
        /// <returns>A <see cref="B2Behavior"/> object that is a <see cref="B2AnimationBehavior"/></returns>
        private static B2Behavior CreateAnimationBehavior()
        {
            B2AnimationBehavior animationBehavior = new B2AnimationBehavior();
            animationBehavior.Name = _animationBehaviorName;
            animationBehavior.Player.PlayAnimation(_animationPath);
            // The animation is queued but held disabled; Unzip enables it and registers it for
            // updates.
            animationBehavior.Disable();
            return animationBehavior;
        }

        /// <summary>
        /// Adds an animation behavior to this component
        /// </summary>
        protected void AddAnimationBehavior(B2AnimationBehavior animationBehavior)
        {
            _animationBehavior = animationBehavior;
            _animationBehavior.SetOwner(this);
        }

        /// <summary>
        /// Unzip the current <see cref="Component"/>
        /// </summary>
        /// <param name="componentNumber">Component number of the actual <see cref="Component"/></param>
        public void Unzip(int componentNumber)
        {
            B2ScaleModifier modifier = new B2ScaleModifier(EaseType.easeOutElastic);
            modifier.SetOwner(this);
            // A quick elastic pop from 1.0 to 1.2 over 0.2 s runs at the same time as the unzip
            // animation.
            modifier.Start(1.0f, 1.2f, TimeSpan.FromSeconds(0.2));

            B2Engine.Instance.RegisterUpdate(_animationBehavior);
            _animationBehavior.Enable();
            // Collect runs once the unzip animation finishes, and it unsubscribes itself.
            _animationBehavior.Player.OnAnimationFinished += Collect;

            SetLayer(0.49f);

            // componentNumber later seeds the fall drift and is handed to each spark.
            _componentNumber = componentNumber;          
        }

        /// <summary>
        /// Collects the unzipped component, releasing its sparks and letting it fall
        /// </summary>
        /// <param name="animationPlayer">Animation Player</param>
        private void Collect(B2AnimationPlayer animationPlayer)
        {
            // Listeners are told before the animation is torn down and before the sparks and fall
            // begin.
            if (OnUnzipFinished != null)
                OnUnzipFinished(this);

            B2Engine.Instance.UnregisterUpdate(_animationBehavior);
            _animationBehavior.Disable();
            _animationBehavior.Player.OnAnimationFinished -= Collect;

            CreateSparks();

            //Creates a gravity effect for this "open" zip file
            Random r = new Random(_componentNumber);
            // Next(-5, 5) returns -5..4, and the division is integer division truncating toward
            // zero. Example: a roll of 3 with number 4 gives 3*4/2 = 6. A roll of -3 with number 1
            // gives -1. Number 0 always gives 0, a straight drop.
            int driftVelocity = r.Next(-5, 5) * _componentNumber / 2;
            B2GravityBehavior gravity = new B2GravityBehavior();
            // A 100 px strip just below the 720 px screen bottom; reaching it removes the
            // component.
            gravity.Bounds = new Rectangle(0, 720, 1280, 100);
            gravity.Impulse = driftVelocity * Vector2.UnitX;
            gravity.OnBoundsReached += RemoveFromScene;
            gravity.SetOwner(this);
            B2Engine.Instance.RegisterUpdate(gravity);
        }

        /// <summary>
        /// Creates a series of sparks for the current component
        /// </summary>
        private void CreateSparks()
        {
            Spark[] sparks = new Spark[_numberOfSparks];
            for (int i = 0; i < _numberOfSparks; ++i)
            {
                sparks[i] = CreateSpark(i);
                sparks[i].SetPosition(GetPosition());
                sparks[i].SetSize(4.0f, 4.0f);
            }

            foreach (Spark spark in sparks)
                B2Engine.Instance.GameWorld.Add(spark);
        }

        /// <summary>
        /// Creates a <see cref="Spark"/>
        /// </summary>
        /// <param name="sparkNumber">Spark number to be specific and authentic</param>
        /// <returns>A <see cref="Spark"/></returns>
        private Spark CreateSpark(int sparkNumber)
        {
            Vector2 effectDirection = Vector2.One;
            // Indexes 0..10 (11 sparks) get a negative X and indexes 11..19 (9 sparks) keep a
            // positive X, so the split is uneven.
            if (sparkNumber <= _numberOfSparks / 2)
                effectDirection.X *= -1;

            Spark spark = Spark.CreateSpark(sparkNumber, _componentNumber, effectDirection);
            spark.SetColor(_sparkColor);
            return spark;
        }

        /// <summary>
        /// Removes the object from scene
        /// </summary>
        /// <param name="gravity">Gravity behavior that just reached the boundaries</param>
        private void RemoveFromScene(B2GravityBehavior gravity)
        {
            // The gravity is unhooked, disabled and unregistered before the component leaves the
            // world, so it does not keep updating a removed object.
            gravity.OnBoundsReached -= RemoveFromScene;
            gravity.Disable();
            B2Engine.Instance.UnregisterUpdate(gravity);
            B2Engine.Instance.GameWorld.Remove(this);
        }
    }
}
