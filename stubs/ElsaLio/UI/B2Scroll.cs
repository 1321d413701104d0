// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.Collections.Generic;

namespace ElsaLio.UI
{
    /// <summary>
    /// A list with one highlighted element, shown a page of Lenght elements at a time; the page
    /// slides so the highlighted element stays on it. With IsLoop, moving past an end wraps round.
    /// </summary>
    public class B2Scroll<T>
    {
        private List<T> _elements = new List<T>();
        private int _highlighted;
        private int _first;

        public B2Scroll()
        {
            Lenght = 1;
        }

        public int Lenght { get; set; }
        public bool IsLoop { get; set; }

        public int Count
        {
            get { return _elements.Count; }
        }

        public List<T> Elements
        {
            get { return _elements; }
        }

        public void AddElement(T element)
        {
            _elements.Add(element);
        }

        public T GetHighlightedElement()
        {
            return _elements[_highlighted];
        }

        public int GetHighlightedIndex()
        {
            return _highlighted;
        }

        /// <summary>
        /// The highlighted element's row in the shown page.
        /// </summary>
        public int GetHighlightedIndexPosition()
        {
            return _highlighted - _first;
        }

        public List<T> GetShownElements()
        {
            return _elements.GetRange(_first, Math.Min(Lenght, _elements.Count - _first));
        }

        public void SetHighlighted(int index)
        {
            _highlighted = index;
            if (_highlighted < _first)
                _first = _highlighted;
            if (_highlighted >= _first + Lenght)
                _first = _highlighted - Lenght + 1;
        }

        public void MoveUpwards()
        {
            if (_highlighted < _elements.Count - 1)
                SetHighlighted(_highlighted + 1);
            else if (IsLoop)
                SetHighlighted(0);
        }

        public void MoveDownwards()
        {
            if (_highlighted > 0)
                SetHighlighted(_highlighted - 1);
            else if (IsLoop)
                SetHighlighted(_elements.Count - 1);
        }
    }
}
