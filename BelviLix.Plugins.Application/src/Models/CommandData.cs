/*
 * Read-only description of one ribbon command. AutoCADAhuPluginApplication.UpdateRibbon turns each
 * instance into a button, using the texts and images for display. Name becomes the string that the
 * button sends to the command line.
 */
using System.Drawing;

namespace BelviLix.Plugins.Models
{
    public class CommandData
    {
        public CommandData(string name, string group, string text, string description, string toolTip, Image largeImage, Image smallImage, Image toolTipImage, bool showText)
        {
            this.Name = name;
            this.Text = text;
            this.Description = description;
            this.ToolTip = toolTip;
            this.LargeImage = largeImage;
            this.SmallImage = smallImage;
            this.ToolTipImage = toolTipImage;
            this.ShowText = showText;
        }

        /// <summary>
        /// Sent as the button's command parameter; RibbonCommandHandler adds a trailing space when
        /// it runs it.
        /// </summary>
        public string Name { get; private set; }

        public string Text { get; private set; }

        public string Description { get; private set; }

        public string ToolTip { get; private set; }

        public Image LargeImage { get; private set; }

        public Image SmallImage { get; private set; }

        public Image ToolTipImage { get; private set; }

        public bool ShowText { get; private set; }
    }
}
