/*
 * A validation message that pairs text with a severity and can be rendered with or without the
 * severity as a prefix.
 */
using System;

namespace PelsaLin.Framework.Common.Validation
{
    public class Message
    {
        /// <summary>
        /// Values start at 1, so a Message built with the empty constructor has Type 0, which
        /// matches no named member.
        /// </summary>
        public enum MessageType
        {
            Info = 1,
            Warning = 2,
            Error = 3,
        }

        public string Text
        {
            get;
            set;
        }

        public MessageType Type
        {
            get;
            set;
        }

        public Message()
        { }

        public Message(MessageType type, string text)
        {
            this.Text = text;
            this.Type = type;
        }

        public string ToString()
        {
            return ToString(false);
        }

        public string ToString(bool withType)
        {
            if (withType)
            {
                // For example, Warning with text "Disk low" gives "Warning - Disk low"; an unset
                // Type prints as "0".
                return this.Type.ToString() + " - " + this.Text;
            }

            return this.Text;
        }
    }
}
