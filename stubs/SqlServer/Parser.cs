// Stand-in for SQL Server (a host this machine lacks): splits a batch into tokens for the
// statements the stand-in runs.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal sealed class Token
    {
        internal string Text;
        internal int Position;

        internal string Upper { get { return this.Text.ToUpperInvariant(); } }
    }

    internal sealed class Parser
    {
        private static readonly Regex TokenPattern = new Regex(@"--[^\n]*|\[[^\]]*\]|[@\w]+|\S");
        private readonly string text;
        private readonly List<Token> tokens;
        private int index;

        internal Parser(string text)
        {
            this.text = text;
            this.tokens = TokenPattern.Matches(text).Cast<Match>().Where(m => !m.Value.StartsWith("--"))
                .Select(m => new Token { Text = m.Value, Position = m.Index }).ToList();
        }

        internal bool End { get { return this.index >= this.tokens.Count; } }

        internal Token Peek()
        {
            if (this.End)
                throw new SqlError(102, "Incorrect syntax near the end of the batch.");
            return this.tokens[this.index];
        }

        internal Token Next()
        {
            Token token = this.Peek();
            this.index++;
            return token;
        }

        internal bool Accept(string word)
        {
            if (this.End || this.Peek().Upper != word.ToUpperInvariant())
                return false;
            this.index++;
            return true;
        }

        internal void Expect(string word)
        {
            Token token = this.Peek();
            if (!this.Accept(word))
                throw new SqlError(102, "Incorrect syntax near '{0}'.", token.Text);
        }

        /// <summary>An identifier, plain or in brackets.</summary>
        internal string Name()
        {
            Token token = this.Next();
            if (token.Text.StartsWith("["))
                return token.Text.Substring(1, token.Text.Length - 2);
            if (!Regex.IsMatch(token.Text, @"^[A-Za-z_]\w*$"))
                throw new SqlError(102, "Incorrect syntax near '{0}'.", token.Text);
            return token.Text;
        }

        /// <summary>[schema.]name; the schema is dbo when not given.</summary>
        internal string[] QualifiedName()
        {
            // Unlike SQL Server, this takes no three-part names, and the schema defaults to dbo
            // rather than to the user's default schema.
            string first = this.Name();
            return this.Accept(".") ? new[] { first, this.Name() } : new[] { "dbo", first };
        }

        internal List<string> NameList()
        {
            this.Expect("(");
            List<string> names = new List<string> { this.Name() };
            while (this.Accept(","))
                names.Add(this.Name());
            this.Expect(")");
            return names;
        }

        /// <summary>The batch's text from a token to its end; the tokens are used up.</summary>
        internal string Rest(Token start)
        {
            this.index = this.tokens.Count;
            return this.text.Substring(start.Position);
        }
    }
}
