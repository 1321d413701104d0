// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;

namespace ElsaLio.Input
{
    /// <summary>
    /// The keys the game reads, valued as MonoGame's Keys.
    /// </summary>
    public enum B2Keys
    {
        A = (int)Keys.A,
        B = (int)Keys.B,
        D = (int)Keys.D,
        H = (int)Keys.H,
        S = (int)Keys.S,
        T = (int)Keys.T,
        Back = (int)Keys.Back,
        Down = (int)Keys.Down,
        Enter = (int)Keys.Enter,
        Escape = (int)Keys.Escape,
        Left = (int)Keys.Left,
        Right = (int)Keys.Right,
        Space = (int)Keys.Space,
        Up = (int)Keys.Up
    }

    /// <summary>
    /// One frame of the keyboard: its state now and in the frame before.
    /// </summary>
    public class B2Keyboard
    {
        private KeyboardState _current;
        private KeyboardState _previous;

        public B2Keyboard(KeyboardState current, KeyboardState previous)
        {
            _current = current;
            _previous = previous;
        }

        /// <summary>
        /// Keys down now.
        /// </summary>
        public List<B2Keys> GetPressedKeys()
        {
            return KeysWhere(key => _current.IsKeyDown(key));
        }

        /// <summary>
        /// Keys down in the frame before and up now.
        /// </summary>
        public List<B2Keys> GetReleasedKeys()
        {
            return KeysWhere(key => _previous.IsKeyDown(key) && _current.IsKeyUp(key));
        }

        private static List<B2Keys> KeysWhere(Func<Keys, bool> test)
        {
            List<B2Keys> keys = new List<B2Keys>();
            foreach (B2Keys key in Enum.GetValues(typeof(B2Keys)))
            {
                if (test((Keys)key))
                    keys.Add(key);
            }
            return keys;
        }
    }

    public interface IB2KeyboardObserver
    {
        void ProcessKeyboardUpdates(B2Keyboard keyboard);
    }

    /// <summary>
    /// Characters typed into the game window (fed from its TextInput event).
    /// </summary>
    public static class KeyGrabber
    {
        public static event Action<char> InboundCharEvent;

        internal static void Raise(char character)
        {
            Action<char> handler = InboundCharEvent;
            if (handler != null)
                handler(character);
        }
    }

    /// <summary>
    /// Hands each frame's keyboard to the observers, from a copy of the list taken before the
    /// calls; an observer removed during the round is not called.
    /// </summary>
    public class B2InputManager
    {
        private List<IB2KeyboardObserver> _observers = new List<IB2KeyboardObserver>();
        private KeyboardState _previous;

        internal B2InputManager() { }

        public void AddKeyboardObserver(IB2KeyboardObserver observer)
        {
            lock (B2Engine.Instance.Sync)
            {
                if (!_observers.Contains(observer))
                    _observers.Add(observer);
            }
        }

        public void RemoveKeyboardObserver(IB2KeyboardObserver observer)
        {
            lock (B2Engine.Instance.Sync)
            {
                _observers.Remove(observer);
            }
        }

        internal void Update()
        {
            KeyboardState current = Keyboard.GetState();
            B2Keyboard keyboard = new B2Keyboard(current, _previous);
            _previous = current;

            foreach (IB2KeyboardObserver observer in _observers.ToArray())
            {
                if (_observers.Contains(observer))
                    observer.ProcessKeyboardUpdates(keyboard);
            }
        }

        internal void Clear()
        {
            _observers.Clear();
        }
    }
}
