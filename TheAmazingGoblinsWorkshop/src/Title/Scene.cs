/*
 * A base for title-screen scenes: subclasses register objects in a private list. Load loads each
 * object and then calls the LoadDynamicTextures hook. AddObjectsInGameWorld and
 * RemoveObjectsFromGameWorld push the list into the engine's game world or pull it out. The
 * remaining virtuals are empty hooks for activation and focus changes.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ElsaLio.Core;

namespace TheAmazingGoblinsWorkshop.Title {
	public class Scene {
		#region Properties

		public Vector2 Position {
			get { return _position; }

			protected set { _position = value; }
		}

		protected TitleScreen TitleScreen { get { return _titleScreen; } }

		#endregion Properties

		#region Methods
		
		protected Scene(TitleScreen titleScreen) {
			this._titleScreen = titleScreen;
		}

		public virtual void Load() {
			foreach (B2Object obj in _objects) {
				obj.Load();
			}

			LoadDynamicTextures();
		}

		public virtual void LoadDynamicTextures() { }

		protected void AddObject(B2Object obj) {
			_objects.Add(obj);
		}

		protected void RemoveObject(B2Object obj) {
			// Only drops the object from the list; if the object is already in the game world,
			// RemoveObjectsFromGameWorld will no longer take it out.
			_objects.Remove(obj);
		}

		public void AddObjectsInGameWorld() {
			foreach (B2Object obj in _objects) {
				B2Engine.Instance.GameWorld.Add(obj);
			}
		}

		public void RemoveObjectsFromGameWorld() {
			foreach (B2Object obj in _objects) {
				B2Engine.Instance.GameWorld.Remove(obj);
			}
		}

		public virtual void Active() { }

		public virtual void Deactive() { }

		public virtual void ExecuteOnGainFocusRoutine() { }

		public virtual void ExecuteOnLoseFocusRoutine() { }

		#endregion Methods

		#region Attributes

		private TitleScreen _titleScreen;

		private Vector2 _position = Vector2.Zero;

		private List<B2Object> _objects = new List<B2Object>();

		#endregion Attributes
	}
}
