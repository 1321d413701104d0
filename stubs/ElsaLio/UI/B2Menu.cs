// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System.Collections.Generic;
using ElsaLio.Core;

namespace ElsaLio.UI
{
    /// <summary>
    /// A list of options with one highlighted (at first the one added as Highlighted, else the
    /// first). Moving skips Disabled options and stops at the ends; the option left becomes
    /// Enabled and the one reached Highlighted. The options join, leave, show and hide with the
    /// menu.
    /// </summary>
    public class B2Menu : B2Object
    {
        private List<B2Option> _options = new List<B2Option>();
        private int _highlighted;

        public B2Option HighlightedOption
        {
            get { return _options.Count > 0 ? _options[_highlighted] : null; }
        }

        public void AddOption(B2Option option)
        {
            _options.Add(option);
            if (option.Status == OptionStatus.Highlighted)
                _highlighted = _options.Count - 1;
        }

        /// <summary>
        /// Takes the option out of the list (it stays in the world until the menu leaves it); if it
        /// was highlighted, the next one (or the last) is highlighted instead.
        /// </summary>
        public void RemoveOption(B2Option option)
        {
            int index = _options.IndexOf(option);
            if (index < 0)
                return;

            _options.RemoveAt(index);
            if (index < _highlighted)
            {
                _highlighted--;
            }
            else if (index == _highlighted && _options.Count > 0)
            {
                if (_highlighted == _options.Count)
                    _highlighted--;
                _options[_highlighted].SetStatus(OptionStatus.Highlighted);
            }
        }

        public B2Option[] GetOptions()
        {
            return _options.ToArray();
        }

        public void SetHighlighted(int index)
        {
            if (index != _highlighted && HighlightedOption != null)
                HighlightedOption.SetStatus(OptionStatus.Enabled);
            _highlighted = index;
            _options[index].SetStatus(OptionStatus.Highlighted);
        }

        /// <summary>
        /// To the next option that is not Disabled, at a higher index.
        /// </summary>
        public void MoveUpwards()
        {
            Move(1);
        }

        public void MoveDownwards()
        {
            Move(-1);
        }

        private void Move(int step)
        {
            for (int i = _highlighted + step; i >= 0 && i < _options.Count; i += step)
            {
                if (_options[i].Status != OptionStatus.Disabled)
                {
                    SetHighlighted(i);
                    return;
                }
            }
        }

        public override void Load()
        {
            if (_options.Count > 0)
                SetHighlighted(_highlighted);
            base.Load();
        }

        public override void Show()
        {
            foreach (B2Option option in _options)
                option.Show();
            base.Show();
        }

        public override void Hide()
        {
            foreach (B2Option option in _options)
                option.Hide();
            base.Hide();
        }

        public override void ExecuteAfterAdditionRoutine()
        {
            foreach (B2Option option in _options)
                B2Engine.Instance.GameWorld.Add(option);
            base.ExecuteAfterAdditionRoutine();
        }

        public override void ExecuteAfterRemovalRoutine()
        {
            foreach (B2Option option in _options)
                B2Engine.Instance.GameWorld.Remove(option);
            base.ExecuteAfterRemovalRoutine();
        }
    }
}
