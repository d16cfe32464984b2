// Stand-in for the third-party QWhale editor (QWhale.Editor, QWhale.Syntax): a read-only text
// view that marks the keywords its parser's scheme lists. The scheme is XML whose Keywords
// element holds the keywords separated by white space.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace QWhale.Syntax
{
    [Flags]
    public enum SyntaxOptions { Outline = 1, SmartIndent = 2, CodeCompletion = 4, Highlight = 8, Folding = 16 }
}

namespace QWhale.Syntax.Parsers
{
    public class MSSQLParser
    {
        private string xmlScheme;

        public char[] CodeCompletionChars { get; set; }
        public int DefaultState { get; set; }
        public SyntaxOptions Options { get; set; }
        internal HashSet<string> Keywords { get; private set; }

        public string XmlScheme
        {
            get { return this.xmlScheme; }
            set
            {
                this.xmlScheme = value;
                this.Keywords = new HashSet<string>(
                    XElement.Parse(value).Element("Keywords").Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                    StringComparer.OrdinalIgnoreCase);
            }
        }
    }
}

namespace QWhale.Editor
{
    public class SyntaxEdit : RichTextBox
    {
        private QWhale.Syntax.Parsers.MSSQLParser lexer;

        public SyntaxEdit(IContainer container)
        {
            container.Add(this);
        }

        public bool Readonly
        {
            get { return this.ReadOnly; }
            set { this.ReadOnly = value; }
        }

        public bool SyntaxErrorsHints { get; set; }

        public QWhale.Syntax.Parsers.MSSQLParser Lexer
        {
            get { return this.lexer; }
            set
            {
                this.lexer = value;
                this.Highlight();
            }
        }

        /// <summary>
        /// Keywords are colored once, when the lexer is set, so text loaded later stays plain here,
        /// unlike the editor this imitates, which highlights text as it changes.
        /// </summary>
        private void Highlight()
        {
            if (this.lexer == null || this.lexer.Keywords == null)
                return;
            foreach (Match word in Regex.Matches(this.Text, @"\b[A-Za-z_]+\b"))
            {
                if (!this.lexer.Keywords.Contains(word.Value))
                    continue;
                this.Select(word.Index, word.Length);
                this.SelectionColor = Color.Blue;
            }
            this.Select(0, 0);
        }
    }
}
