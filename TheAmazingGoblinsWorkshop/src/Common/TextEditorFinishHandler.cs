/*
 * Declares a void callback type that takes one TextEditor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Core;
using ElsaLio.Input;

namespace TheAmazingGoblinsWorkshop.Common {
	public delegate void TextEditorFinishHandler(TextEditor editor);
}
