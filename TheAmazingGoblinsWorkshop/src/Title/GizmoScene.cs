using ElsaLio.Core;
using ElsaLio.Input;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.Title
{
    /// <summary>
    /// Represents the scene acessed before starting the effective game.
	/// </summary>
    public class GizmoScene : Scene
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="TheAmazingGoblinsWorkshop.Title.GizmoScene"/> class.
		/// </summary>
		/// <param name="titleScreen">Title screen.</param>
        public GizmoScene(TitleScreen titleScreen)
            : base(titleScreen)
        {
            // The backdrop is drawn at this scene's world position, with the same 1280x720 size as
            // the other title scenes.
            Position = new Vector2(1920f, 1080f);
        }

        public override void Load()
        {
            B2Object gizmoScreen = new B2Object();
            gizmoScreen.LoadTexture("Gizmo/background");
            gizmoScreen.SetSize(1280f, 720f);
            gizmoScreen.SetPosition(Position);
            gizmoScreen.SetLayer(0.99f);
            AddObject(gizmoScreen);

            base.Load();
        }
    }
}
