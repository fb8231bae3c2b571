/*
 * A content-pipeline font processor that adds every character of the first message table entry to
 * the font description, then runs the standard sprite-font build so those glyphs exist.
 */
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace SimpleMessage
{
    /// <summary>
    /// Builds a sprite font that also holds every character of MessageTable.
    /// </summary>
    [ContentProcessor(DisplayName = "MessageFontProcessor")]
    public class MessageFontProcessor : FontDescriptionProcessor
    {
        public override SpriteFontContent Process(FontDescription input, ContentProcessorContext context)
        {
            // Carriage returns and line feeds are left out, because they break lines rather than
            // draw as glyphs.
            foreach (char c in MessageTable.Messages[0])
                if (c != '\r' && c != '\n')
                    input.Characters.Add(c);
            return base.Process(input, context);
        }
    }
}
