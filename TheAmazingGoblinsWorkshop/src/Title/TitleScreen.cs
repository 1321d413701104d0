/*
 * Title menu as one screen holding six scenes at different world positions, with the camera
 * gliding between them. Load creates the camera operator, its ease-in-out position modifier and
 * every scene, then loads the title sounds and each scene. AddObjectsToGameWorld places all scenes
 * at once and snaps the camera to the current one. MoveToScene hands activity from the current
 * scene to the next, eases the camera over half a second, and gives the new scene focus only when
 * the move finishes. The sound stream is active from Open until the closing transition ends.
 */
using System;
using System.Collections.Generic;
using ElsaLio.Core;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.Title
{
    public class TitleScreen : B2Screen
    {
        public enum SceneKind
        {
            Title,
            MainMenu,
            Exit,
            Gizmo,
            Profile,
            Options
        }

        SceneKind _currentSceneKind;

        CameraOperator _cameraOperator;
        B2PositionModifier _positionModifier;

        /// <summary>
        /// Filled in Load; CurrentScene throws KeyNotFoundException if read before then.
        /// </summary>
        Dictionary<SceneKind, Scene> _scenes = new Dictionary<SceneKind,Scene>();

        public TitleScreen()
        {                                    
            _currentSceneKind = SceneKind.Title;
        }

        public static TitleScreen CreateTitleScreenWithScene(SceneKind kind)
        {
            TitleScreen screen = new TitleScreen();
            // Only records which scene is current; the camera jumps to it later, in
            // AddObjectsToGameWorld.
            screen.CurrentSceneKind = kind;
            return screen;
        }

        public SceneKind CurrentSceneKind
        {
            get { return _currentSceneKind; }
            protected set { _currentSceneKind = value; }
        }

        protected Scene CurrentScene
        {
            get { return _scenes[_currentSceneKind]; }
        }

        public override void AddObjectsToGameWorld()
        {
            foreach (var item in _scenes)
                item.Value.AddObjectsInGameWorld();

            // The starting scene is reached by setting the camera directly, not by an ease, and it
            // gains focus at once.
            _cameraOperator.SetPosition(CurrentScene.Position);
            CurrentScene.ExecuteOnGainFocusRoutine();

            base.AddObjectsToGameWorld();
        }

        public override void Load()
        {
            //Initialize camera operator
            B2Camera defaultCamera = B2Engine.Instance.GameWorld.GetDefaultCamera();
            _cameraOperator = new CameraOperator(defaultCamera);
            _positionModifier = new B2PositionModifier(EaseType.CubicEaseInOut);
            _positionModifier.SetOwner(_cameraOperator);

            //Make scenes
            _scenes.Add(SceneKind.Title, new TitleScene(this));
            _scenes.Add(SceneKind.MainMenu, new MainMenuScene(this));
            _scenes.Add(SceneKind.Exit, new ExitScene(this));
            _scenes.Add(SceneKind.Profile, new ProfileScene(this));
            _scenes.Add(SceneKind.Gizmo, new GizmoScene(this));
            _scenes.Add(SceneKind.Options, new OptionsScene(this));
            
            //Loading theme
            TitleSounds.Instance.Load();

            LoadScenes();

            base.Load();
        }

        void LoadScenes()
        {
            foreach (var item in _scenes)            
                item.Value.Load();            
        }

        public override void Unload()
        {
            foreach (var item in _scenes)            
                item.Value.RemoveObjectsFromGameWorld();            

            TitleSounds.Instance.Unload();

            base.Unload();
        }

        public void ChangeLanguage()
        {
            foreach (var item in _scenes)
                item.Value.LoadDynamicTextures();
        }

        public override void Open()
        {            
            TitleSounds.Instance.ActiveStream();
            base.Open();
        }

        protected override void ExecuteAfterOpeningRoutine(B2Transition transition)
        {            
            TitleSounds.Instance.ThemesSoundBank.PlayCue("tagwtheme");
            base.ExecuteAfterOpeningRoutine(transition);
        }

        protected override void ExecuteAfterClosureRoutine(B2Transition transition)
        {            
            TitleSounds.Instance.DeactiveStream();
            _cameraOperator.SetPosition(640, 360); //Resetting Camera to original position
            base.ExecuteAfterClosureRoutine(transition);
        }

        public void MoveToScene(SceneKind kind)
        {   
            // The old scene loses focus and is deactivated before the kind changes, because
            // CurrentScene resolves through _currentSceneKind.
            CurrentScene.ExecuteOnLoseFocusRoutine();
            CurrentScene.Deactive();           

            CurrentSceneKind = kind;

            CurrentScene.Active();
            
            _positionModifier.Start(CurrentScene.Position, TimeSpan.FromSeconds(0.5f));            
            // Subscribed on each move and removed by the handler itself, so each finished move
            // gives focus once. No focus is given while the camera is still moving.
            _positionModifier.OnFinished += SetFocusOnCurrentScene;
        }

        void SetFocusOnCurrentScene(B2Modifier modifier)
        {
            modifier.OnFinished -= SetFocusOnCurrentScene;
            CurrentScene.ExecuteOnGainFocusRoutine();
        }
    }
}
