/*
 * A short-lived particle. CreateSpark gives it a seeded random impulse and a disabled gravity
 * behavior. Adding the spark to the game world enables that behavior and registers it for updates.
 * Reaching the bounds below the screen unhooks the behavior and removes the spark from the world.
 */
using System;

using Microsoft.Xna.Framework;

using ElsaLio.Core;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.InGame {
	public class Spark : B2Object {
		#region Methods

		protected Spark() { }

		public static Spark CreateSpark(int randomSeed, int modifier, Vector2 impulseModifier) {
			Random random = new Random(randomSeed);

			Vector2 initialImpulse = Vector2.Zero;

			// Each axis draws from [0, randomSeed), so equal seeds give equal impulses. The
			// impulseModifier components are truncated to int first. Example: draw 6, modifier 2
			// and impulseModifier.X 3 give 36, which is divided by 4 below to give 9.
			initialImpulse.X = random.Next(0, randomSeed) * modifier * (int)impulseModifier.X;
			initialImpulse.Y = -random.Next(0, randomSeed) * modifier * (int)impulseModifier.Y;

			initialImpulse.X = initialImpulse.X / 4;
			initialImpulse.Y = initialImpulse.Y / 4;

			Spark spark = new Spark();

			spark.LoadTexture("Sparks/spark");

			B2GravityBehavior gravity = CreateGravityBehavior(initialImpulse);

			gravity.SetOwner(spark);
			spark.Gravity = gravity;

			spark.SetLayer(0.48f);

			return spark;
		}

		private static B2GravityBehavior CreateGravityBehavior(Vector2 initialImpulse) {
			B2GravityBehavior gravity = new B2GravityBehavior();

			gravity.Impulse = initialImpulse;
			gravity.Gravity = new Vector2(0, 0.2f);

			gravity.Bounds = new Rectangle(0, 720, 1280, 100);

			// Stays disabled until ExecuteAfterAdditionRoutine enables it.
			gravity.Disable();

			return gravity;
		}

		public override void ExecuteAfterAdditionRoutine() {
			_gravity.Enable();
			_gravity.OnBoundsReached += RemoveFromScene;

			B2Engine.Instance.RegisterUpdate(_gravity);

			base.ExecuteAfterAdditionRoutine();
		}

		private void RemoveFromScene(B2GravityBehavior gravity) {
			gravity.OnBoundsReached -= RemoveFromScene;
			gravity.Disable();

			B2Engine.Instance.UnregisterUpdate(gravity);

			B2Engine.Instance.GameWorld.Remove(this);
		}
		#endregion Methods

		#region Properties

		protected B2GravityBehavior Gravity {
			get { return _gravity; }

			set { _gravity = value; }
		}

		#endregion Properties

		#region Attributes
		private B2GravityBehavior _gravity;
		#endregion Attributes
	}
}
