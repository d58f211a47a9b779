/*
 * Extends the XNA font description processor so every character in a UTF-8 text file is added to
 * the font's character set before the sprite font is built, and registers that file so editing it
 * triggers a rebuild.
 */
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace FontProcessor
{
    [ContentProcessor(DisplayName = "FontProcessor.ContentProcessor1")]
    public class ContentProcessor1 : FontDescriptionProcessor
    {
        private string messageFile = @"..\LearningCocos2d-xForXNA\messages.txt";

        [Description("The characters in this file will be automatically added to the font.")]
        [DefaultValue("messages.txt")]
        [DisplayName("Message File")]
        public string MessageFile
        {
            set { messageFile = value; }
            get { return messageFile; }
        }

        public override SpriteFontContent Process(FontDescription input, ContentProcessorContext context)
        {
            // A relative path resolves against the build process's current directory.
            string msgPath = Path.GetFullPath(MessageFile);
            context.AddDependency(msgPath);

            string message = File.ReadAllText(msgPath, Encoding.UTF8);

            foreach (char c in message)
                input.Characters.Add(c);

            // The base processor then renders glyphs for the enlarged character set.
            return base.Process(input, context);
        }
    }
}
