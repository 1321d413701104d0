// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using Microsoft.Xna.Framework;
using ElsaLio.Core;

namespace ElsaLio.UI
{
    public enum OptionStatus
    {
        Enabled,
        Highlighted,
        Selected,
        Disabled
    }

    public enum OptionInteraction
    {
        Upwards,
        Downwards
    }

    public delegate void OptionChangedStatusHandler(B2Option option);

    public delegate void OptionInteractHandler(B2Option option);

    /// <summary>
    /// A menu entry. Setting a status (through Status or SetStatus) raises that status's event.
    /// </summary>
    public class B2Option : B2Object
    {
        private OptionStatus _status = OptionStatus.Enabled;

        public event OptionChangedStatusHandler OnEnable;
        public event OptionChangedStatusHandler OnHighlight;
        public event OptionChangedStatusHandler OnSelect;
        public event OptionChangedStatusHandler OnDisable;
        public event OptionInteractHandler OnInteractUpwards;
        public event OptionInteractHandler OnInteractDownwards;

        public OptionStatus Status
        {
            get { return _status; }
            set { SetStatus(value); }
        }

        /// <summary>
        /// The part of the texture drawn; null draws all of it.
        /// </summary>
        public Rectangle? SourceRectangle
        {
            get { return _source; }
            set { _source = value; }
        }

        public void SetStatus(OptionStatus status)
        {
            _status = status;

            OptionChangedStatusHandler handler = null;
            switch (status)
            {
                case OptionStatus.Enabled: handler = OnEnable; break;
                case OptionStatus.Highlighted: handler = OnHighlight; break;
                case OptionStatus.Selected: handler = OnSelect; break;
                case OptionStatus.Disabled: handler = OnDisable; break;
            }
            if (handler != null)
                handler(this);
        }

        public void Interact(OptionInteraction interaction)
        {
            OptionInteractHandler handler = interaction == OptionInteraction.Upwards ? OnInteractUpwards : OnInteractDownwards;
            if (handler != null)
                handler(this);
        }
    }
}
